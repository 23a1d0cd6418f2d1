// Stand-in for the Unity engine (UnityEngine): objects, components, the hierarchy, MonoBehaviour's messages and
// the frame loop (fixed step), only the members the project's code calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which honours up to three component types per attribute, this stub reads a
    /// single type from each RequireComponent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool active = true;
        internal bool persistent;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            prefab = Prefabs.building;
            AddComponent<Transform>();
            if (!prefab)
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Propagate(!was);
            }
        }

        internal void Propagate(bool nowActive)
        {
            foreach (Component comp in components.ToArray())
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    mb.Activated(nowActive);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Propagate(nowActive);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(need.type) == null)
                {
                    AddComponent(need.type);
                }
            }
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObject = this;
            components.Add(comp);
            MonoBehaviour mb = comp as MonoBehaviour;
            if (mb != null && !prefab)
            {
                EngineLoop.behaviours.Add(mb);
                if (activeInHierarchy)
                {
                    mb.Activated(true);
                }
            }
            return comp;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        /// <summary>
        /// Collect tests only each object's own active flag, so when this object sits under an
        /// inactive parent its components are still returned; Unity skips objects that are not
        /// active in the hierarchy.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity, whose GetComponentInParent without
        /// arguments returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !active)
            {
                return;
            }
            foreach (Component comp in components)
            {
                if (comp is T)
                {
                    found.Add((T)(object)comp);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is passed over silently here, while Unity's
            // SendMessage by default logs an error when it finds no receiver.
            foreach (Component comp in components.ToArray())
            {
                if (comp is MonoBehaviour)
                {
                    ((MonoBehaviour)comp).Call(methodName, value);
                }
            }
        }

        /// <summary>
        /// The teardown happens at once when Object.Destroy calls it, whereas Unity defers
        /// destroying an object until the end of the current frame.
        /// </summary>
        internal override void DestroyImp()
        {
            SetActive(false);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyImp();
            }
            transform.SetParent(null);
            EngineLoop.roots.Remove(this);
            foreach (Component comp in components.ToArray())
            {
                if (!(comp is Transform))
                {
                    comp.DestroyImp();
                }
            }
            transform.destroyed = true;
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal override void DestroyImp()
        {
            if (this is Behaviour)
            {
                ((Behaviour)this).enabled = false;
            }
            if (this is MonoBehaviour)
            {
                ((MonoBehaviour)this).Call("OnDestroy", null);
                EngineLoop.behaviours.Remove((MonoBehaviour)this);
            }
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Only parent offsets are summed, so parent rotation and scale do not affect world
            // position here, unlike Unity.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Vector3 eulerAngles
        {
            // Angles come back exactly as they were set, while Unity converts through the rotation
            // and reports each angle in the range 0 to 360.
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            double yaw = Math.Atan2(d.x, d.z), pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            eulerAngles = new Vector3((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0f);
        }

        /// <summary>
        /// The local position is kept as it is, so the world position moves with the new parent;
        /// Unity's SetParent by default keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            if (mParent != null)
            {
                mParent.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(gameObject);
            }
            mParent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.prefab && !gameObject.destroyed)
            {
                EngineLoop.roots.Add(gameObject);
            }
            if (was != gameObject.activeInHierarchy)
            {
                gameObject.Propagate(!was);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds a descendant by a '/'-separated path of names.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.mParent)
            {
                if (t == other)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && gameObject.activeInHierarchy)
                {
                    mb.Call(value ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal bool awoken;
        internal bool started;
        internal readonly List<System.Collections.IEnumerator> coroutines = new List<System.Collections.IEnumerator>();

        /// <summary>Runs to the first yield now; each later frame resumes it after Update (every yield waits a frame).</summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            // Whatever the routine yields, including a wait in seconds or another routine, is
            // treated as a single frame, unlike Unity; this method also returns nothing where
            // Unity returns a Coroutine.
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        internal void Activated(bool nowActive)
        {
            if (nowActive && !awoken)
            {
                awoken = true;
                Call("Awake", null);
            }
            if (enabled && awoken && !destroyed)
            {
                Call(nowActive ? "OnEnable" : "OnDisable", null);
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Sends a Unity message: calls the method of that name if the class has one.</summary>
        internal bool Call(string name, object value)
        {
            MethodInfo method = Find(GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                ParameterInfo[] ps = method.GetParameters();
                method.Invoke(this, ps.Length == 0 ? null : new object[] { ps[0].ParameterType.IsInstanceOfType(value) ? value : null });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public static class Time
    {
        public const float fixedStep = 1f / 30f;
        /// <summary>
        /// The step is always one thirtieth of a second, while Unity's deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime { get { return fixedStep; } }
        public static float time { get; internal set; }
    }

    /// <summary>Unity's player loop: each step advances the clock by one fixed frame, then calls Start (once) and
    /// Update on every active, enabled MonoBehaviour.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public static void Step()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            Physics.Simulate(Time.deltaTime);
            // Only Start and Update are sent each step; FixedUpdate and LateUpdate, which Unity's
            // loop also calls, are never sent.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.isActiveAndEnabled)
                {
                    Send(mb, "Update");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (System.Collections.IEnumerator routine in mb.coroutines.ToArray())
                {
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy || !Resume(routine))
                    {
                        mb.coroutines.Remove(routine);
                    }
                }
            }
        }

        static bool Resume(System.Collections.IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
        }

        // As in Unity, a message that throws is logged and the frame goes on.
        static void Send(MonoBehaviour mb, string message)
        {
            try
            {
                mb.Call(message, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }
    }
}
