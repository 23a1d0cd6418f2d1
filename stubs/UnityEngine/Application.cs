// Stand-in for the Unity engine (UnityEngine): the application, saved preferences and scene loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Raised when the program asks to quit; the host ends on it.</summary>
        public static event Action quitting;

        public static void Quit()
        {
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    /// <summary>Unity's console: the standard error stream.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>Preferences kept in PlayerPrefs.txt of the working folder, a KEY TAB VALUE line each.</summary>
    public static class PlayerPrefs
    {
        const string File_ = "PlayerPrefs.txt";

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(File_))
            {
                foreach (string line in File.ReadAllLines(File_))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
            return prefs;
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in prefs)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(File_, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public static class SceneManager
    {
        /// <summary>Engine scenes are not part of this build: loading one adds what an empty scene holds, nothing;
        /// loading one in place of the others (Single) destroys every object not kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in EngineLoop.roots.ToArray())
                {
                    if (!root.persistent)
                    {
                        Object.Destroy(root);
                    }
                }
            }
        }
    }
}
