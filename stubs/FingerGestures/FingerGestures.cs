// Stand-in for the FingerGestures plug-in: the fingers down now (the input provider), the global touch filter,
// and the gestures. Gesture recognition from raw touches is the plug-in's own: here the input stand-in hands in
// a recognised gesture, whose fingers go through the filter, and the gesture message goes to the object.
using System.Collections.Generic;
using UnityEngine;

public enum GestureRecognitionState
{
    Ready,
    Started,
    InProgress,
    Failed,
    Ended,
}

public class FingerGestures
{
    public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

    public static GlobalTouchFilterDelegate GlobalTouchFilter;
    public static readonly FingerGestures Instance = new FingerGestures();
    public readonly FGInputProvider InputProvider = new FGInputProvider();

    /// <summary>The fingers touch down at these points (finger i at fingers[i]), the gesture made of the ones
    /// the filter lets through is sent as the message to the object, and the fingers lift. Returns whether
    /// the gesture was sent.</summary>
    public bool Recognize(GameObject target, string message, Gesture gesture, params Vector2[] fingers)
    {
        InputProvider.down = fingers;
        try
        {
            gesture.Fingers = new List<int>();
            for (int i = 0; i < fingers.Length; i++)
            {
                if (GlobalTouchFilter == null || GlobalTouchFilter(i, fingers[i]))
                {
                    gesture.Fingers.Add(i);
                }
            }
            if (gesture.Fingers.Count == 0)
            {
                return false;
            }
            gesture.Position = fingers[gesture.Fingers[0]];
            target.SendMessage(message, gesture);
            return true;
        }
        finally
        {
            InputProvider.down = new Vector2[0];
        }
    }
}

public class FGInputProvider
{
    public int MaxSimultaneousFingers = 5;
    internal Vector2[] down = new Vector2[0];

    public void GetInputState(int fingerIndex, out bool touchDown, out Vector2 position)
    {
        touchDown = fingerIndex < down.Length;
        position = touchDown ? down[fingerIndex] : new Vector2(0f, 0f);
    }
}

public class Gesture
{
    public GestureRecognitionState State;
    public List<int> Fingers;
    public Vector2 Position;
}

public class TapGesture : Gesture
{
}

public class PinchGesture : Gesture
{
    public float Delta;
}

public class DragGesture : Gesture
{
    public Vector2 DeltaMove;
}
