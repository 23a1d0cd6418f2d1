using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The program's start, what Unity loads from the boot scene: runs the start-up methods, creates the managers and
/// the joystick and touch managers, registers the tables, connects to the game server and switches to the login
/// scene; then runs the timers and the posted work each frame.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Assembly game = typeof(GameMain).Assembly;
        InitOnLoadAttribute.RunAll(game);
        foreach (Type type in game.GetTypes())
        {
            if (!type.IsAbstract && type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(BaseManager<>))
            {
                typeof(Singleton<>).MakeGenericType(type).GetProperty("instance").GetValue(null);
            }
        }
        Instantiate(Resources.Load<GameObject>("JoystickManagerImp"), UIManager.Root).SetActive(true);
        Instantiate(Resources.Load<GameObject>("TouchManagerImp"), UIManager.Root).SetActive(true);
        TableLoader.RegisterAll(game);
        ConnectServer();
        UIManager.Root.name = "UI Root";
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
    }

    /// <summary>Registers the RPC factories and connects to the game server the settings name (default 127.0.0.1).</summary>
    void ConnectServer()
    {
        RpcInit.InitAll();
        try
        {
            hcore.System.Instance.Connect();
        }
        catch (Exception e)
        {
            GameLog.Error("cannot connect to the game server: " + e.Message);
        }
    }

    void Update()
    {
        hcore.System.Instance.Update();
        TimerManager.instance.Update();
        MainLogic.Instance.RunPosted();
    }
}
