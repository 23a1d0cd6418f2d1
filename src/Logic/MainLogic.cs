using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene switch: E_SwitchSceneStart (step 1: about to leave, step 2: left), the new scene in place of the old one,
/// the new id, E_SwitchSceneEnd.
/// </summary>
public class GameSceneManager : Singleton<GameSceneManager>
{
    public int CurSceneId { get; private set; }

    public void ChangeScene(int sceneId, Vector3f enterPos = default(Vector3f), string resPath = null)
    {
        EventManager.DispatchEvent(new E_SwitchSceneStart(1));
        EventManager.DispatchEvent(new E_SwitchSceneStart(2));
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneId, UnityEngine.SceneManagement.LoadSceneMode.Single);
        CurSceneId = sceneId;
        EventManager.DispatchEvent(new E_SwitchSceneEnd());
    }
}

/// <summary>
/// Per-frame updates and timers, run by the start class each frame.
/// </summary>
public class TimerManager : Singleton<TimerManager>
{
    class Timer
    {
        public Action<object> callback;
        public object owner;
        public float interval;
        public int count;
        public float next;
    }

    readonly List<Action> mUpdates = new List<Action>();
    readonly List<Timer> mTimers = new List<Timer>();

    public void AddUpdate(Action update)
    {
        mUpdates.Add(update);
    }

    /// <summary>Calls back every interval after the delay, count times (count 0 or less: until the program ends).</summary>
    public void AddTimer(Action<object> callback, object owner, float interval, int count, float delay)
    {
        mTimers.Add(new Timer { callback = callback, owner = owner, interval = interval, count = count, next = Time.time + delay + interval });
    }

    public void Update()
    {
        foreach (Action update in mUpdates.ToArray())
        {
            update();
        }
        foreach (Timer timer in mTimers.ToArray())
        {
            if (Time.time + 1e-4f < timer.next)
            {
                continue;
            }
            timer.next += timer.interval;
            if (timer.count > 0 && --timer.count == 0)
            {
                mTimers.Remove(timer);
            }
            timer.callback(timer.owner);
        }
    }
}

namespace MainLogic
{
    /// <summary>The main loop's post queue: MainLogic.Instance.Post runs a delegate on the next frame.</summary>
    public static class Instance
    {
        static readonly List<Action> sPosted = new List<Action>();

        public static void Post(Action action)
        {
            lock (sPosted)
            {
                sPosted.Add(action);
            }
        }

        public static void RunPosted()
        {
            Action[] posted;
            lock (sPosted)
            {
                posted = sPosted.ToArray();
                sPosted.Clear();
            }
            foreach (Action action in posted)
            {
                action();
            }
        }
    }

    /// <summary>Hands each server message to the handlers registered for its id.</summary>
    public class GameMessageDispatcher
    {
        static readonly Dictionary<ushort, Delegate> sHandlers = new Dictionary<ushort, Delegate>();

        public static void RegisterMessageHandler<T>(ushort id, Action<T> handler)
        {
            Delegate d;
            sHandlers.TryGetValue(id, out d);
            sHandlers[id] = Delegate.Combine(d, handler);
        }

        public static void RemoveMessageHandler<T>(ushort id, Action<T> handler)
        {
            Delegate d;
            if (sHandlers.TryGetValue(id, out d))
            {
                sHandlers[id] = Delegate.Remove(d, handler);
            }
        }

        public static void Dispatch(ushort id, object msg)
        {
            Delegate d;
            if (sHandlers.TryGetValue(id, out d) && d != null)
            {
                d.DynamicInvoke(msg);
            }
        }
    }

    public class MessageDispatcher : GameMessageDispatcher
    {
    }
}
