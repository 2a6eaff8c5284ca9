// Stand-in for Unity's Resources: an asset registered under the path (by the host or a test),
// else a file of the game's Resources folder (copied beside the build; text files load as
// TextAsset), else a blank placeholder, as missing art is: a GameObject named after the asset. When
// the last path segment names a component type (or a folder of prefabs is registered with
// components), the placeholder carries that component, and its
// null serialized fields of a component or GameObject type get blank children carrying that type
// (arrays and lists get empty ones, [Serializable] classes new instances filled the same way).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<string, Type[]> s_Folders = new Dictionary<string, Type[]>();

        /// <summary>
        /// The folder of the game's data files, as the build copies them.
        /// </summary>
        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// Makes Load(path) return this asset, as a scene or prefab made by the host or a test.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            s_Registered[path] = asset;
        }

        /// <summary>
        /// Registers a prefab under the path: an object outside the scene carrying these components,
        /// filled as a blank placeholder is. For prefabs whose name is not their component's.
        /// </summary>
        public static GameObject RegisterPrefab(string path, params Type[] components)
        {
            GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
            AddToPrefab(prefab, components);
            Register(path, prefab);
            return prefab;
        }

        /// <summary>
        /// Adds a part to a prefab: a child object outside the scene carrying these components,
        /// filled as a blank placeholder is.
        /// </summary>
        public static GameObject AddPart(GameObject prefab, string name, params Type[] components)
        {
            GameObject part = new GameObject(name, true);
            part.transform.AttachTo(prefab.transform);
            AddToPrefab(part, components);
            return part;
        }

        /// <summary>
        /// Adds these components to an object of a prefab (outside the scene: nothing wakes), filled
        /// as a blank placeholder is.
        /// </summary>
        public static void AddToPrefab(GameObject prefabObject, params Type[] components)
        {
            foreach (Type component in components)
            {
                AddBlank(prefabObject, component, 0);
            }
        }

        /// <summary>
        /// The placeholders of the assets in the folder (a path prefix) whose name is no component's
        /// carry these components: for a folder of prefabs that all have them.
        /// </summary>
        public static void RegisterFolder(string folder, params Type[] components)
        {
            s_Folders[folder] = components;
        }

        public static void Unregister(string path)
        {
            s_Registered.Remove(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (s_Registered.TryGetValue(path, out asset) && asset)
            {
                return asset;
            }
            string key = path + "|" + (type == typeof(TextAsset) ? "text" : "");
            if (s_Loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            asset = LoadFile(path, type) ?? (type == typeof(TextAsset) ? null : Placeholder(path, type));
            if (asset != null)
            {
                s_Loaded[key] = asset;
            }
            return asset;
        }

        static Object LoadFile(string path, Type type)
        {
            string full = Path.Combine(Folder, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (type == null || type.IsAssignableFrom(typeof(TextAsset)))
                {
                    TextAsset text = new TextAsset(File.ReadAllBytes(file));
                    text.name = Path.GetFileName(path);
                    return text;
                }
            }
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type != null && type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = name;
                return art;
            }
            GameObject go = new GameObject(name, true);
            Type component = ComponentType(name);
            if (component != null)
            {
                AddBlank(go, component, 0);
            }
            else if (s_Folders.ContainsKey(path.Substring(0, path.Length - name.Length)))
            {
                foreach (Type t in s_Folders[path.Substring(0, path.Length - name.Length)])
                {
                    AddBlank(go, t, 0);
                }
            }
            return go;
        }

        static void AddBlank(GameObject go, Type type, int depth)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(required.m_Type0) == null)
                {
                    AddBlank(go, required.m_Type0, depth + 1);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (depth > 1)
            {
                return;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                FillFields(go, c, t, depth);
            }
        }

        /// <summary>
        /// Gives the null serialized fields of the object blank values: children for GameObjects and
        /// components, empty arrays and lists, and new instances of [Serializable] classes (their
        /// own fields filled the same way).
        /// </summary>
        static void FillFields(GameObject go, object target, Type type, int depth)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Cloner.IsSerialized(f) || f.GetValue(target) != null)
                {
                    continue;
                }
                if (f.FieldType == typeof(GameObject))
                {
                    f.SetValue(target, BlankChild(go, f.Name));
                }
                else if (f.FieldType == typeof(Transform))
                {
                    f.SetValue(target, BlankChild(go, f.Name).transform);
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                {
                    GameObject child = BlankChild(go, f.Name);
                    AddBlank(child, f.FieldType, depth + 1);
                    f.SetValue(target, child.GetComponent(f.FieldType));
                }
                else if (f.FieldType.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(f.FieldType));
                }
                else if (Cloner.IsSerializableClass(f.FieldType))
                {
                    object value = Activator.CreateInstance(f.FieldType, true);
                    FillFields(go, value, f.FieldType, depth);
                    f.SetValue(target, value);
                }
            }
        }

        static GameObject BlankChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, true);
            child.transform.AttachTo(parent.transform);
            return child;
        }

        static Type ComponentType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform))
                {
                    found = t;
                    break;
                }
            }
            s_Types[name] = found;
            return found;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
