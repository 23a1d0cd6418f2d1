using System;
using System.Collections.Generic;
using UnityEngine;

public enum JoystickEvent
{
    JoystickMove,
    JoyStickMoveStart,
    JoyStickMoveEnd,
}

/// <summary>The move joystick: its state, and the move handlers the game registers.</summary>
public abstract class JoystickManager : MonoBehaviour
{
    public abstract bool IsShow { get; }
    public abstract Vector2 Delta { get; }
    public abstract Vector2 Move { get; }
    public bool IsJoystickMoved { get; set; }

    public Action<Vector2> On_Move;
    public Action<Vector2> On_MoveStart;
    public Action On_MoveEnd;

    public abstract void ShowJoyStick();
    public abstract void HideJoyStick();
    public abstract void ReleaseJoyStick();
}

/// <summary>The joystick widget: NGUI's press and drag on it move the stick; each change goes to the joystick
/// manager above it (JoystickManagerImp.OnJoyStickEvent).</summary>
public class JoyStick : MonoBehaviour
{
    /// <summary>How far the stick goes from its centre.</summary>
    public float radius = 100f;
    /// <summary>The last drag step.</summary>
    public Vector2 delta;
    /// <summary>The stick's offset from its centre, -1..1 on each axis.</summary>
    public Vector2 move;
    Vector2 mOffset;
    bool mPressed;

    void OnPress(bool pressed)
    {
        mPressed = pressed;
        mOffset = delta = move = new Vector2(0f, 0f);
        Send(pressed ? JoystickEvent.JoyStickMoveStart : JoystickEvent.JoyStickMoveEnd);
    }

    void OnDrag(Vector2 step)
    {
        if (!mPressed)
        {
            return;
        }
        delta = step;
        mOffset = new Vector2(mOffset.x + step.x, mOffset.y + step.y);
        float length = (float)Math.Sqrt(mOffset.x * mOffset.x + mOffset.y * mOffset.y);
        float scale = length > radius ? radius / length : 1f;
        mOffset = new Vector2(mOffset.x * scale, mOffset.y * scale);
        move = new Vector2(mOffset.x / radius, mOffset.y / radius);
        Send(JoystickEvent.JoystickMove);
    }

    void Send(JoystickEvent type)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            JoystickManagerImp manager = t.GetComponent<JoystickManagerImp>();
            if (manager != null)
            {
                manager.OnJoyStickEvent((int)type, move.x, move.y);
                return;
            }
        }
    }
}

public delegate void PinchHandler(GestureRecognitionState state, float delta);
public delegate void DragHandler(GestureRecognitionState state, Vector2 deltaMove);

/// <summary>The screen's touches: the handlers the game registers for taps, pinches and drags, and for drags on
/// UI widgets. With EnableSingleTouch, only the single-touch handlers get them.</summary>
public class TouchManager : MonoBehaviour
{
    public bool EnableSingleTouch;

    public Action<Vector3> On_Tap;
    public Action<Vector3> On_TapSingle;
    public Action On_DoubleTap;
    public Action On_DoubleTapSingle;
    public PinchHandler On_Pinch;
    public List<PinchHandler> On_PinchSingle = new List<PinchHandler>();
    public DragHandler On_Drag;
    public List<DragHandler> On_DragSingle = new List<DragHandler>();

    public static Action<GameObject> OnUIDragStart;
    public static Action<GameObject, Vector2> OnUIDragUpdate;
    public static Action<GameObject> OnUIDragEnd;
}
