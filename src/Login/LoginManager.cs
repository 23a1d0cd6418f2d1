/*
 * Subscribes to the scene-switch-end event when constructed. Each time a switch ends in the Login
 * scene, it records a "ShowLoginPanel" statistic and opens the private login UI.
 */
using UnityEngine;

/// <summary>前端登录逻辑管理器</summary>
public class LoginManager : BaseManager<LoginManager>
{
    public LoginManager()
    {
        EventManager.RegisterEventHandler<E_SwitchSceneEnd>(OnSwitchSceneEnd);
    }

    private void OnSwitchSceneEnd(E_SwitchSceneEnd evt)
    {
        // Switches that end in any other scene are ignored.
        if (GameSceneManager.instance.CurSceneId != (int)SceneId.Login)
        {
            return;
        }
        
        StatisticUtils.Statistic("ShowLoginPanel",1);
        ShowLoginUI();
    }

    public static void ShowLoginUI()
    {
        UIBehavior.ShowUI<PrivateLoginUIBehavior>();
    }
}
