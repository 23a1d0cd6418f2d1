/*
 * Drives the joystick and touch managers under the UI root through the event bus and the UICamera
 * and FingerGestures entry points. Each test records every handler call in a list and compares the
 * list with the expected order. The static constructor starts the program once and looks both
 * managers up by name, so all tests share the same two instances. Tests that show the joystick or
 * switch on EnableSingleTouch set them back off at the end, so the next test finds the default
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The joystick and touch managers the start creates, fed by the input stand-ins (NGUI's UICamera,
/// FingerGestures).</summary>
public class InputTests
{
    /// <summary>
    /// Shared by every test in the class and taken from the UI root once the program has started.
    /// </summary>
    static readonly JoystickManagerImp joystick;
    static readonly TouchManagerImp touch;

    static InputTests()
    {
        // Runs first so the two lookups below search the root of a started program.
        StartedGame.Ensure();
        joystick = UIManager.Root.Find("JoystickManagerImp").GetComponent<JoystickManagerImp>();
        touch = UIManager.Root.Find("TouchManagerImp").GetComponent<TouchManagerImp>();
    }

    [Fact]
    public void JoystickShowsAndHidesOnItsEvents()
    {
        // Assumes a hidden joystick; the other joystick test hides it again at its end, so this
        // holds whichever test runs first.
        Assert.False(joystick.IsShow);
        EventManager.DispatchEvent(new E_ShowJoyStick());
        Assert.True(joystick.IsShow);
        // Showing also enables the inner _joystick component and hiding disables it, so both are
        // checked.
        Assert.True(joystick._joystick.enabled);
        EventManager.DispatchEvent(new E_HideJoyStick());
        Assert.False(joystick.IsShow);
        Assert.False(joystick._joystick.enabled);
    }

    [Fact]
    public void JoystickRelaysPressDragAndRelease()
    {
        EventManager.DispatchEvent(new E_ShowJoyStick());
        List<string> got = new List<string>();
        // Each callback adds a tagged entry, so the final list shows both the order of the calls
        // and the values they received.
        joystick.On_MoveStart = v => got.Add("start " + v);
        joystick.On_Move = v => got.Add("move " + v);
        joystick.On_MoveEnd = () => got.Add("end");
        GameObject stick = joystick._joystick.gameObject;
        // The press alone starts movement: IsJoystickMoved turns true and On_MoveStart fires with
        // a zero vector, the first expected entry.
        UICamera.Notify(stick, "OnPress", true);
        Assert.True(joystick.IsJoystickMoved);
        UICamera.Notify(stick, "OnDrag", new Vector2(30, 40));
        UICamera.Notify(stick, "OnDrag", new Vector2(60, 80));
        // Delta holds the last drag vector, not a sum. Move scales that vector by 1/100: (30, 40)
        // gives (0.3, 0.4) and (60, 80) gives (0.6, 0.8).
        Assert.Equal("(0.6, 0.8)", joystick.Move.ToString());
        Assert.Equal("(60, 80)", joystick.Delta.ToString());
        // ReleaseJoyStick ends the move without a release press and fires On_MoveEnd once.
        joystick.ReleaseJoyStick();
        Assert.False(joystick.IsJoystickMoved);
        Assert.Equal(new[] { "start (0, 0)", "move (0.3, 0.4)", "move (0.6, 0.8)", "end" }, got);
        // Hidden again so JoystickShowsAndHidesOnItsEvents starts from a hidden joystick.
        EventManager.DispatchEvent(new E_HideJoyStick());
    }

    /// <summary>
    /// Returns what FingerGestures.Instance.Recognize returns; the tap test expects false for a tap
    /// on a widget and true for one on open screen.
    /// </summary>
    static bool Gesture(string message, Gesture gesture, params Vector2[] fingers)
    {
        return FingerGestures.Instance.Recognize(touch.gameObject, message, gesture, fingers);
    }

    [Fact]
    public void TapsSkipWidgetsAndGoToTheHandlersOfTheTouchMode()
    {
        // The sprite at (600, 300) gives the taps at (610, 290) a widget to land on.
        GameObject widget = new GameObject("Widget");
        widget.AddComponent<UISprite>();
        widget.transform.position = new Vector3(600, 300, 0);
        List<string> got = new List<string>();
        touch.On_Tap = p => got.Add("tap " + p);
        touch.On_TapSingle = p => got.Add("single " + p);
        touch.On_DoubleTap = () => got.Add("double");
        touch.On_DoubleTapSingle = () => got.Add("double single");
        // A single finger on the widget is not handled. A single finger elsewhere reaches On_Tap,
        // with the position as a Vector3 at z 0. Two fingers reach On_DoubleTap even when one of
        // them is on the widget.
        Assert.False(Gesture("OnTap", new TapGesture(), new Vector2(610, 290)));
        Assert.True(Gesture("OnTap", new TapGesture(), new Vector2(1250, 20)));
        Assert.True(Gesture("OnTap", new TapGesture(), new Vector2(610, 290), new Vector2(1250, 20)));
        // With EnableSingleTouch on, the same gestures go to the Single handlers instead, giving
        // the last two expected entries.
        touch.EnableSingleTouch = true;
        Gesture("OnTap", new TapGesture(), new Vector2(1250, 5));
        Gesture("OnTap", new TapGesture(), new Vector2(1250, 5), new Vector2(9, 9));
        touch.EnableSingleTouch = false;
        Object.Destroy(widget);
        Assert.Equal(new[] { "tap (1250, 20, 0)", "double", "single (1250, 5, 0)", "double single" }, got);
    }

    [Fact]
    public void PinchAndDragGoToAllOrToTheFirstSingleHandler()
    {
        List<string> got = new List<string>();
        touch.On_Pinch = (s, d) => got.Add("pinch " + s + " " + d);
        // On_Pinch and On_Drag are single delegates, while the Single variants are handler lists;
        // the expected entries show that only the first handler of each list runs.
        touch.On_PinchSingle.Add((s, d) => got.Add("first pinch " + d));
        touch.On_PinchSingle.Add((s, d) => got.Add("second pinch " + d));
        touch.On_Drag = (s, d) => got.Add("drag " + s + " " + d);
        touch.On_DragSingle.Add((s, d) => got.Add("first drag " + d));
        touch.On_DragSingle.Add((s, d) => got.Add("second drag " + d));
        // Without single touch, the gesture state and delta go through unchanged: Started with
        // 0.5, then Ended with (3, 4).
        Gesture("OnPinch", new PinchGesture { State = GestureRecognitionState.Started, Delta = 0.5f }, new Vector2(1, 1), new Vector2(5, 5));
        Gesture("OnDrag", new DragGesture { State = GestureRecognitionState.Ended, DeltaMove = new Vector2(3, 4) }, new Vector2(1250, 1));
        touch.EnableSingleTouch = true;
        Gesture("OnPinch", new PinchGesture { Delta = -1f }, new Vector2(1, 1), new Vector2(5, 5));
        Gesture("OnDrag", new DragGesture { DeltaMove = new Vector2(1, 2) }, new Vector2(1250, 1));
        touch.EnableSingleTouch = false;
        // Cleared so handlers that write to this test's list do not stay on the shared touch
        // manager.
        touch.On_PinchSingle.Clear();
        touch.On_DragSingle.Clear();
        Assert.Equal(new[] { "pinch Started 0.5", "drag Ended (3, 4)", "first pinch -1", "first drag (1, 2)" }, got);
    }

    [Fact]
    public void WidgetDragsReachTheStaticHandlers()
    {
        List<string> got = new List<string>();
        // These handlers are static on TouchManager, so the UICamera drag callbacks reach them
        // with the dragged object and no manager instance.
        TouchManager.OnUIDragStart = go => got.Add("start " + go.name);
        TouchManager.OnUIDragUpdate = (go, d) => got.Add("drag " + go.name + " " + d);
        TouchManager.OnUIDragEnd = go => got.Add("end " + go.name);
        GameObject item = new GameObject("Item");
        UICamera.onDragStart(item);
        UICamera.onDrag(item, new Vector2(0, 7));
        UICamera.onDragEnd(item);
        Object.Destroy(item);
        Assert.Equal(new[] { "start Item", "drag Item (0, 7)", "end Item" }, got);
    }
}
