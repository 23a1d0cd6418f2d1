// Stand-in for the Unity engine (UnityEngine): only the members the project's code calls.
using System;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        string mName;
        internal bool destroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                obj.DestroyImp();
            }
        }

        internal virtual void DestroyImp()
        {
            destroyed = true;
        }

        /// <summary>The object (a root) outlives the scene: loading another one leaves it.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
            go.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            GameObject copy = Prefabs.Clone(go != null ? go : comp.gameObject, null);
            return go != null ? (T)(Object)copy : (T)(Object)copy.GetComponent(comp.GetType());
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Prefabs.Clone(original, parent);
        }

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Art is a blank placeholder that keeps only its name.</summary>
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public static class Resources
    {
        /// <summary>Assets are the files under Resources/ beside the build output; a text asset is PATH.txt,
        /// a prefab is built from the component class of its name (see Prefabs).</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                return (T)(Object)Prefabs.Load(path);
            }
            if (typeof(T) == typeof(AudioClip))
            {
                return (T)(Object)new AudioClip { name = path };
            }
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            return null;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }
}
