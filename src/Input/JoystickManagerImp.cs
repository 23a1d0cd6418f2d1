/*
 * Joystick manager that puts one JoyStick widget behind the JoystickManager API and turns its raw
 * events into the move callbacks. Awake keeps the object across scene loads, starts with the stick
 * hidden, and registers for the show and hide events so other code can toggle it by dispatching
 * them. IsShow, Delta and Move read straight from _joystick, so that reference must be assigned
 * before any of them is used. OnJoyStickEvent takes an integer event code plus axis values and
 * keeps IsJoystickMoved in step with the start, move and end phases.
 */
using UnityEngine;

/// <summary>
/// 摇杆管理器
/// </summary>
public partial class JoystickManagerImp : JoystickManager
{
    //操纵杆
    public JoyStick _joystick;
    /// <summary>
    /// Visibility follows the widget's own GameObject active flag, which ShowJoyStick and
    /// HideJoyStick set.
    /// </summary>
    public override bool IsShow { get { return _joystick.gameObject.activeSelf; } }

    public override Vector2 Delta{get{return _joystick.delta;}}

    public override Vector2 Move { get { return _joystick.move; } }

    //--------------------------------启动---------------------------------
    void Awake()
    {
        //在整个游戏生命周期保存
        DontDestroyOnLoad(gameObject);

        //移动摇杆隐藏例子
        HideJoyStick();

        //事件注册
        EventManager.RegisterEventHandler<E_ShowJoyStick>(OnShowJoyStick);
        EventManager.RegisterEventHandler<E_HideJoyStick>(OnHideJoyStick);
    }

    void OnShowJoyStick(E_ShowJoyStick evt)
    {
        ShowJoyStick();
    }

    void OnHideJoyStick(E_HideJoyStick evt)
    {
        HideJoyStick();
    }

    //--------------------------------公共接口---------------------------------
    public override void ShowJoyStick()
    {
        // The GameObject and the component are switched together, so a shown stick is also active
        // in its Update handling.
        _joystick.gameObject.SetActive(true);
        _joystick.enabled = true;
    }

    public override void HideJoyStick()
    {
        _joystick.gameObject.SetActive(false);
        _joystick.enabled = false;
    }

    /// <summary>
    /// Sends a synthetic NGUI press-up to the stick, so it ends the current drag as if the finger
    /// had lifted.
    /// </summary>
    public override void ReleaseJoyStick()
    {
        //手动触发摇杆Release操作
        UICamera.Notify(_joystick.gameObject, "OnPress", false);
    }

    //--------------------------------摇杆的控制事件-----------------------------------
    public void OnJoyStickEvent(int eventType, float horizon, float vertical)
    {
        // Start and move both mark the stick as moved, and only the end code clears it; an unknown
        // code changes nothing and raises no callback.
        if (eventType == (int)JoystickEvent.JoystickMove)
        {
            IsJoystickMoved = true;
            if (On_Move != null)
            {
                On_Move(new Vector2(horizon, vertical));
            }
        }
        else if (eventType == (int)JoystickEvent.JoyStickMoveStart)
        {
            IsJoystickMoved = true;
            if (On_MoveStart != null)
            {
                On_MoveStart(new Vector2(horizon, vertical));
            }
        }
        else if (eventType == (int)JoystickEvent.JoyStickMoveEnd)
        {
            IsJoystickMoved = false;
            if (On_MoveEnd != null)
            {
                On_MoveEnd();
            }
        }
    }

}
