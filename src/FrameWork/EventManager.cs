/*
 * A type-keyed event bus: handlers register per event class, chained into one multicast delegate,
 * and run synchronously when an event of exactly that class is dispatched.
 */
using System;
using System.Collections.Generic;

namespace FrameWork { }
namespace FrameWork.Event { }
namespace FrameWork.Tools { }

public class ModuleEvent
{
    public object sender;

    public ModuleEvent(object sender)
    {
        this.sender = sender;
    }
}

/// <summary>
/// A pop-up request: shown when raised; immediately says whether at once or after the ones queued.
/// </summary>
public class E_PopUpBase : ModuleEvent
{
    public bool immediately;
    public Action cancel;
    public string content;

    public E_PopUpBase(bool immediately, Action cancel, string content)
        : base(null)
    {
        this.immediately = immediately;
        this.cancel = cancel;
        this.content = content;
    }
}

public static class EventManager
{
    static Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

    public static void RegisterEventHandler<T>(Action<T> handler) where T : ModuleEvent
    {
        Delegate d;
        // TryGetValue leaves d null when nothing is registered, and Combine(null, handler) returns
        // the handler alone; registering a handler twice makes it run twice.
        handlers.TryGetValue(typeof(T), out d);
        handlers[typeof(T)] = Delegate.Combine(d, handler);
    }

    public static void RemoveEventHandler<T>(Action<T> handler) where T : ModuleEvent
    {
        Delegate d;
        if (handlers.TryGetValue(typeof(T), out d))
        {
            handlers[typeof(T)] = Delegate.Remove(d, handler);
        }
    }

    public static void DispatchEvent(ModuleEvent evt)
    {
        Delegate d;
        // Looks up the runtime type only, so a ModuleEvent handler never sees an E_PopUpBase;
        // removing the last handler stores null, which the d != null check skips.
        if (evt != null && handlers.TryGetValue(evt.GetType(), out d) && d != null)
        {
            d.DynamicInvoke(evt);
        }
    }
}
