/*
 * Keeps the UI root and a registry of windows keyed by name, each built once from the Resources
 * prefab of that name and reused on later shows. The static show, hide and query calls use the
 * class name as key, so a window's prefab must be named after its class and carry that component.
 * The start of a scene switch at step 1 hides every registered window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root and the screen size the windows lay out against.
/// </summary>
public static class UIManager
{
    public static int ScreenWidth = 1280;
    public static int ScreenHeight = 720;
    static GameObject sRoot;

    public static Transform Root
    {
        get
        {
            // Built lazily on first read and kept across scene loads; a destroyed root compares
            // equal to null and is rebuilt here.
            if (sRoot == null)
            {
                sRoot = new GameObject("UI Root");
                UnityEngine.Object.DontDestroyOnLoad(sRoot);
            }
            return sRoot.transform;
        }
    }
}

/// <summary>
/// A window: one instance a prefab, made under the UI root on its first show. Showing runs OnShowImp(args), then
/// activates the window, then sends OnShow to it and its UIMonoBehaviour children; hiding runs OnHideImp, sends
/// OnHide, then deactivates it.
/// </summary>
public class UIBehavior : MonoBehaviour
{
    static readonly Dictionary<string, UIBehavior> sWindows = new Dictionary<string, UIBehavior>();

    /// <summary>A scene switch closes the windows of the scene left.</summary>
    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_SwitchSceneStart>(e =>
        {
            // Iterates a copy, since hiding runs window code that can show windows and so add to
            // sWindows during the loop.
            foreach (UIBehavior ui in new List<UIBehavior>(sWindows.Values))
            {
                if (e.step == 1 && ui != null)
                {
                    ui.Hide();
                }
            }
        });
    }

    public static void ShowUI<T>() where T : UIBehavior
    {
        ShowUIImp<T>();
    }

    public static void ShowUI<T>(Action<UIBehavior> onShown) where T : UIBehavior
    {
        UIBehavior ui = ShowUIImp<T>();
        if (ui != null && onShown != null)
        {
            onShown(ui);
        }
    }

    public static T ShowUIImp<T>(params object[] args) where T : UIBehavior
    {
        return ShowUIByNameImp(typeof(T).Name, args) as T;
    }

    public static UIBehavior ShowUIByName(string name, params object[] args)
    {
        return ShowUIByNameImp(name, args);
    }

    public static UIBehavior ShowUIByNameImp(string name, params object[] args)
    {
        UIBehavior ui;
        // A registered window that Unity has destroyed compares equal to null, so it is rebuilt
        // from the prefab and replaces the entry.
        if (!sWindows.TryGetValue(name, out ui) || ui == null)
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            if (prefab == null)
            {
                GameLog.Error("no UI prefab " + name);
                return null;
            }
            GameObject go = Instantiate(prefab, UIManager.Root);
            go.name = name;
            ui = go.GetComponent<UIBehavior>();
            sWindows[name] = ui;
        }
        ui.ShowImp(args);
        return ui;
    }

    public static void HideUI<T>(bool force) where T : UIBehavior
    {
        UIBehavior ui;
        if (sWindows.TryGetValue(typeof(T).Name, out ui) && ui != null)
        {
            ui.Hide();
        }
    }

    public static bool IsShow<T>() where T : UIBehavior
    {
        UIBehavior ui;
        return sWindows.TryGetValue(typeof(T).Name, out ui) && ui != null && ui.gameObject.activeSelf;
    }

    internal static UIBehavior Find(Type type)
    {
        foreach (UIBehavior ui in sWindows.Values)
        {
            if (ui != null && type.IsInstanceOfType(ui))
            {
                return ui;
            }
        }
        return null;
    }

    public void Show()
    {
        ShowImp(new object[0]);
    }

    void ShowImp(object[] args)
    {
        // OnShowImp runs before activation, so setup is done before the OnShow messages go out;
        // showing an already visible window runs all three steps again.
        OnShowImp(args);
        gameObject.SetActive(true);
        Send("OnShow");
    }

    public void Hide()
    {
        // Returns early when already hidden, so OnHideImp and OnHide run once per show.
        if (!gameObject.activeSelf)
        {
            return;
        }
        OnHideImp();
        Send("OnHide");
        gameObject.SetActive(false);
    }

    void Send(string message)
    {
        gameObject.SendMessage(message);
        // Includes inactive children; SendMessage reaches every component on the child's object,
        // so an object holding two UIMonoBehaviours gets the message twice.
        foreach (UIMonoBehaviour child in GetComponentsInChildren<UIMonoBehaviour>(true))
        {
            if (child.gameObject != gameObject)
            {
                child.gameObject.SendMessage(message);
            }
        }
    }

    protected virtual void OnShowImp(params object[] args)
    {
    }

    protected virtual void OnHideImp()
    {
    }
}

public class SingletonUIBehaviour<T> : UIBehavior where T : SingletonUIBehaviour<T>
{
    public static T instance
    {
        // Searches the registry, so this is null until the window has been shown through the
        // static calls.
        get { return Find(typeof(T)) as T; }
    }
}

/// <summary>
/// A part of a window that gets the window's OnShow/OnHide.
/// </summary>
public class UIMonoBehaviour : MonoBehaviour
{
}

public class SingletonUIMonoBehavior<T> : UIMonoBehaviour where T : SingletonUIMonoBehavior<T>
{
}

public class SingletonMonoBehavior<T> : MonoBehaviour where T : SingletonMonoBehavior<T>
{
    public static T instance;

    protected virtual void Awake()
    {
        // Each Awake overwrites instance, so the last object to wake wins.
        instance = (T)this;
    }
}
