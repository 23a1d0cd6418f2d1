using System;
using System.Collections.Generic;
using UnityEngine;

namespace LogicModule { }

// The path-finding plug-in's namespace: ClientLogic.cs imports it and uses nothing from it.
namespace Pathfinding { }

/// <summary>
/// A part of a logic object (creature, avatar, furniture...). Start runs when the object starts, or at once
/// for a part added later (LogicObject.Start(part)).
/// </summary>
public class LogicComponent
{
    public LogicObject logicObject;

    public int logicObjectId
    {
        get { return logicObject.logicObjectId; }
    }

    public T GetComponent<T>() where T : class
    {
        return logicObject.GetComponent<T>();
    }

    public virtual void Start()
    {
    }

    public virtual void OnDestroy()
    {
    }

    /// <summary>An event sent to this object alone (LogicObject.DispatchEvent).</summary>
    public virtual void OnEvent(ModuleEvent evt)
    {
    }
}

/// <summary>
/// An object of the game's logic (player, pet, monster, furniture) with its components. Start gives it its
/// Unity object at once and calls onReady on the next frame, when its model would have loaded; Destroy removes both.
/// </summary>
public class LogicObject
{
    public readonly int logicObjectId;
    public readonly int flags;
    public GameObject gameObject;
    public LogicTransform transform = new LogicTransform();
    readonly List<LogicComponent> mComponents = new List<LogicComponent>();

    public LogicObject(int id, int flags)
    {
        logicObjectId = id;
        this.flags = flags;
        LogicObjectManager.instance.AllLogicObjects[id] = this;
    }

    public Transform gameObjectTransform
    {
        get { return gameObject == null ? null : gameObject.transform; }
    }

    public T AddComponent<T>(T component) where T : LogicComponent
    {
        component.logicObject = this;
        mComponents.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : LogicComponent, new()
    {
        return AddComponent(new T());
    }

    public T GetComponent<T>() where T : class
    {
        foreach (LogicComponent component in mComponents)
        {
            T found = component as T;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public T GetGameComponent<T>() where T : Component
    {
        return gameObject == null ? null : gameObject.GetComponent<T>();
    }

    public void Start(Action onReady)
    {
        gameObject = new GameObject("LogicObject" + logicObjectId);
        gameObject.transform.SetParent(LogicObjectManager.instance.Root);
        gameObject.transform.localPosition = transform.Position.value;
        gameObject.transform.localRotation = Quaternion.Euler(transform.Angle.value);
        foreach (LogicComponent component in mComponents.ToArray())
        {
            component.Start();
        }
        if (onReady != null)
        {
            MainLogic.Instance.Post(onReady);
        }
    }

    public static void Start(LogicComponent component)
    {
        component.Start();
    }

    public void DispatchEvent(ModuleEvent evt)
    {
        foreach (LogicComponent component in mComponents.ToArray())
        {
            component.OnEvent(evt);
        }
    }

    public void Destroy()
    {
        foreach (LogicComponent component in mComponents)
        {
            component.OnDestroy();
        }
        mComponents.Clear();
        if (gameObject != null)
        {
            UnityEngine.Object.Destroy(gameObject);
            gameObject = null;
        }
        LogicObjectManager.instance.Remove(this);
    }
}

/// <summary>Where a logic object stands and how it is turned (Euler angles), given to its Unity object on Start.</summary>
public class LogicTransform
{
    public Vector3f Position;
    public Vector3f Angle;
}

/// <summary>Every logic object alive, by id.</summary>
public class LogicObjectManager : Singleton<LogicObjectManager>
{
    public readonly Dictionary<int, LogicObject> AllLogicObjects = new Dictionary<int, LogicObject>();
    GameObject mRoot;

    /// <summary>The scene object that logic objects are put under when they start.</summary>
    public Transform Root
    {
        get
        {
            if (mRoot == null)
            {
                mRoot = new GameObject("LogicObjects");
            }
            return mRoot.transform;
        }
    }

    public LogicObject GetLogicObject(int id)
    {
        LogicObject found;
        AllLogicObjects.TryGetValue(id, out found);
        return found;
    }

    public void Remove(LogicObject logicObject)
    {
        if (GetLogicObject(logicObject.logicObjectId) == logicObject)
        {
            AllLogicObjects.Remove(logicObject.logicObjectId);
        }
    }
}
