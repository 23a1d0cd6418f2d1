// The host: does Unity's part. Starts the program's start class, then reads one action a line from standard
// input, runs frames between them, and prints the screen when asked:
//   click PATH [METHOD [ARG...]]  set PATH VALUE  open TYPE  wait N  screen  quit
// PATH: names from the UI root, '/'-separated.
using System;
using System.Reflection;
using UnityEngine;

public static class Host
{
    public static int Main(string[] args)
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        for (string line = Console.ReadLine(); line != null && !quit; line = Console.ReadLine())
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            Console.Write(Execute(line));
        }
        return 0;
    }

    public static void Start()
    {
        new GameObject("GameMain").AddComponent<GameMain>();
        EngineLoop.Step();
    }

    /// <summary>Runs one action line and the frame after it; returns what the user sees.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string result = "";
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "click":
                    result = Click(Find(words[1]), words);
                    break;
                case "set":
                    result = Set(Find(words[1]), line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim());
                    break;
                case "open":
                    result = Open(words[1]);
                    break;
                case "wait":
                    for (int i = 1; i < int.Parse(words[1]); i++)
                    {
                        Frame();
                    }
                    break;
                case "screen":
                    result = TextScreen.Render();
                    break;
                case "":
                    return "";
                default:
                    result = "unknown action: " + line + "\n";
                    break;
            }
        }
        catch (Exception e)
        {
            result = "error: " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
        }
        Frame();
        return result;
    }

    /// <summary>One frame, in real time as Unity runs them, so that the game server's answers arrive between frames.</summary>
    static void Frame()
    {
        EngineLoop.Step();
        System.Threading.Thread.Sleep((int)(Time.deltaTime * 1000));
    }

    static GameObject Find(string path)
    {
        Transform t = UIManager.Root.Find(path);
        if (t == null || !t.gameObject.activeInHierarchy)
        {
            throw new ArgumentException("nothing shown at " + path);
        }
        return t.gameObject;
    }

    /// <summary>As NGUI sends a click: the message goes to the clicked object's components; a named METHOD is the
    /// button's target, on the object or the window above it. ARGs are PATHs of objects or literals.</summary>
    static string Click(GameObject go, string[] words)
    {
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return "disabled\n";
        }
        if (words.Length < 3)
        {
            go.SendMessage("OnClick");
            return "";
        }
        string method = words[2];
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    string arg = words[3 + i];
                    Transform at = UIManager.Root.Find(arg);
                    values[i] = at != null ? at.GetComponent(ps[i].ParameterType) : Convert.ChangeType(arg, ps[i].ParameterType);
                }
                m.Invoke(mb, values);
                return "";
            }
        }
        return "no " + method + " at " + go.name + "\n";
    }

    static string Set(GameObject go, string value)
    {
        UIInput input = go.GetComponent<UIInput>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        UISlider slider = go.GetComponent<UISlider>();
        if (input != null)
        {
            input.value = input.characterLimit > 0 && value.Length > input.characterLimit ? value.Substring(0, input.characterLimit) : value;
        }
        else if (toggle != null)
        {
            toggle.value = bool.Parse(value);
        }
        else if (slider != null)
        {
            slider.value = float.Parse(value);
        }
        else
        {
            return "nothing to set at " + go.name + "\n";
        }
        return "";
    }

    static string Open(string typeName)
    {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type type = assembly.GetType(typeName);
            if (type != null && typeof(Component).IsAssignableFrom(type))
            {
                // as the scene holds it: built from its class, with its widget fields wired, under the UI root that clicks reach
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeName), UIManager.Root).SetActive(true);
                return "";
            }
        }
        return "no component " + typeName + "\n";
    }
}
