// Stand-in for Unity's prefab assets and Instantiate: there are no prefab files, so a prefab is built from the
// component class of its name. The root carries that component; each serialized widget field (public, of a
// Component or GameObject type) gets a child named after the field, filled the same way.
// What a class does not say comes from Resources/View.txt, one line a field:
//   Prefab/field/path [: ComponentType] [= child/path, # = array index] [ArrayLength] [field=value...]
// and, for the objects the prefab wires up in the editor (buttons, inputs), Prefab/+child/path [: ComponentType];
// "Prefab [: ComponentType] active" saves a prefab shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Prefabs
    {
        internal static bool building;
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static Dictionary<string, string[]> view;

        internal static GameObject Load(string path)
        {
            GameObject prefab;
            if (cache.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type type = FindType(View(name, ":") ?? name);
            if (type == null)
            {
                return null;
            }
            building = true;
            try
            {
                prefab = new GameObject(name);
                // windows are saved hidden; a view line "Name ... active" saves the prefab shown
                prefab.active = Array.IndexOf(Spec(name), "active") > 0;
                // a blank placeholder (art) is a view line "Name : Transform"
                Fill(prefab, name + "/", type == typeof(Transform) ? prefab.transform : prefab.AddComponent(type), 0);
                foreach (string[] spec in view.Values)
                {
                    if (spec[0].StartsWith(name + "/+"))
                    {
                        Part(prefab, spec[0], spec[0].Substring(name.Length + 2), typeof(Component), 1);
                    }
                }
            }
            finally
            {
                building = false;
            }
            cache[path] = prefab;
            return prefab;
        }

        static string[] Spec(string key)
        {
            if (view == null)
            {
                view = new Dictionary<string, string[]>();
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "View.txt");
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 1 && !line.StartsWith("#"))
                    {
                        view[words[0]] = words;
                    }
                }
            }
            string[] spec;
            return view.TryGetValue(key, out spec) ? spec : new string[0];
        }

        static string View(string key, string mark)
        {
            string[] spec = Spec(key);
            if (mark == "")
            {
                return Array.Find(spec, w => char.IsDigit(w[0]));
            }
            int at = Array.IndexOf(spec, mark);
            return at > 0 && at + 1 < spec.Length ? spec[at + 1] : null;
        }

        static Type FindType(string name)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in assembly.GetTypes())
                    {
                        if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                        {
                            type = t;
                        }
                    }
                }
                types[name] = type;
            }
            return type;
        }

        static bool Serialized(FieldInfo f)
        {
            // Only public fields count here, whereas Unity also serializes private fields marked
            // SerializeField and skips public fields of types it cannot serialize.
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.IsPublic;
        }

        static bool IsWidget(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void Fill(GameObject obj, string key, Component comp, int depth)
        {
            if (depth > 6)
            {
                return;
            }
            foreach (FieldInfo f in Fields(comp.GetType()))
            {
                Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (!IsWidget(ft))
                {
                    continue;
                }
                string fieldKey = key + f.Name;
                if (!f.FieldType.IsArray)
                {
                    f.SetValue(comp, Part(obj, fieldKey, View(fieldKey, "=") ?? f.Name, ft, depth));
                    continue;
                }
                Array old = (Array)f.GetValue(comp);
                string count = View(fieldKey, "");
                Array items = Array.CreateInstance(ft, old != null && old.Length > 0 ? old.Length : count == null ? 0 : int.Parse(count));
                string path = View(fieldKey, "=") ?? f.Name + "#";
                for (int i = 0; i < items.Length; i++)
                {
                    items.SetValue(Part(obj, fieldKey, path.Replace("#", i.ToString()), ft, depth), i);
                }
                f.SetValue(comp, items);
            }
        }

        static object Part(GameObject obj, string fieldKey, string path, Type type, int depth)
        {
            GameObject target = obj;
            foreach (string part in path.Split('/'))
            {
                if (part == ".")
                {
                    continue;
                }
                Transform child = target.transform.Find(part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(target.transform);
                }
                target = child.gameObject;
            }
            string named = View(fieldKey, ":");
            Type ct = named != null ? FindType(named) : type;
            if (ct == null || ct == typeof(GameObject))
            {
                return target;
            }
            Component comp = target.GetComponent(ct);
            if (comp == null)
            {
                comp = target.AddComponent(ct);
                Fill(target, fieldKey + "/", comp, depth + 1);
                foreach (string word in Spec(fieldKey))
                {
                    string[] pair = word.Split('=');
                    if (pair.Length == 2 && pair[0] != "")
                    {
                        FieldInfo f = ct.GetField(pair[0]);
                        f.SetValue(comp, Convert.ChangeType(pair[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            if (type == typeof(GameObject))
            {
                // a row template: stays hidden, its copies are shown
                target.active = false;
                return target;
            }
            return comp;
        }

        /// <summary>Instantiate: copies the object and its children; references inside the copied tree point
        /// at the copies. Components start anew and take only the serialized fields, as in Unity.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>(); // each source component, then its copy
            GameObject copy = Copy(source, map, made);
            for (int c = 0; c < made.Count; c += 2)
            {
                Component from = made[c];
                Component comp = made[c + 1];
                foreach (FieldInfo f in Fields(comp.GetType()))
                {
                    object value = f.GetValue(from);
                    Array array = value as Array;
                    if (array != null && IsWidget(array.GetType().GetElementType()))
                    {
                        Array items = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                        {
                            items.SetValue(Mapped(map, array.GetValue(i)), i);
                        }
                        value = items;
                    }
                    // A value that is not an Object, such as a List or an array of plain values,
                    // ends up shared with the source, whereas Unity gives the copy its own deep
                    // copy of serialized lists and classes.
                    f.SetValue(comp, Mapped(map, value));
                }
                if (comp is Behaviour)
                {
                    ((Behaviour)comp).enabled = ((Behaviour)from).enabled;
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            if (copy.activeInHierarchy)
            {
                copy.Propagate(true);
            }
            return copy;
        }

        static object Mapped(Dictionary<Object, Object> map, object value)
        {
            Object copy;
            return value is Object && map.TryGetValue((Object)value, out copy) ? copy : value;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<Component> made)
        {
            // Each copy keeps its source's name, whereas Unity's Instantiate adds "(Clone)" to the
            // name of the copied root.
            GameObject go = new GameObject(source.name);
            go.active = false;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component comp in source.components)
            {
                if (!(comp is Transform))
                {
                    Component c = (Component)Activator.CreateInstance(comp.GetType(), true);
                    c.gameObject = go;
                    go.components.Add(c);
                    if (c is MonoBehaviour)
                    {
                        EngineLoop.behaviours.Add((MonoBehaviour)c);
                    }
                    map[comp] = c;
                    made.Add(comp);
                    made.Add(c);
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map, made).transform.SetParent(go.transform);
            }
            go.active = source.active;
            return go;
        }
    }
}
