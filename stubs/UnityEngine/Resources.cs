// Stand-in for UnityEngine.Resources: loads Assets/Resources/<path>.<ext> beside the program. Text files come back as
// TextAsset, .asset files (JSON fields) as ScriptableObjects, .prefab files (see PrefabLoader) as GameObjects,
// images as blank placeholders of the asked type. A loaded asset is kept and handed out again, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };

        internal static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path ?? "");
            var list = new List<T>();
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (var f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                if (f.EndsWith(".meta")) continue;
                var rel = Path.Combine(path ?? "", Path.GetFileNameWithoutExtension(f)).Replace('\\', '/');
                if (Load(rel, typeof(T)) is T t && !list.Contains(t)) list.Add(t);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset is loaded before this returns, unlike Unity, where the request may finish
            // frames later.
            return new ResourceRequest(Load<T>(path));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed here, unlike Unity, which unloads assets that nothing references
            // any more.
            return new AsyncOperation(0, null);
        }

        internal static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            var file = FindFile(path, type);
            if (file == null) return null;
            var key = file + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out var cached) && Object.IsAlive(cached)) return cached;
            Object result = null;
            try { result = LoadFile(file, type); }
            catch (Exception e)
            {
                Debug.LogException(new Exception("Resources.Load(" + path + "): " + e.Message, e));
                return null;
            }
            if (result == null) return null;
            s_Cache[key] = result;
            return result;
        }

        static string FindFile(string path, Type type)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            var name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            var found = Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
            foreach (var f in found)
                if (Fits(Path.GetExtension(f).ToLowerInvariant(), type)) return f;
            return null;
        }

        static bool Fits(string ext, Type type)
        {
            if (ext == ".prefab") return type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface;
            if (ext == ".asset") return type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type);
            if (s_TextExt.Contains(ext)) return type == typeof(Object) || type == typeof(TextAsset);
            if (s_ImageExt.Contains(ext)) return type == typeof(Object) || (!typeof(TextAsset).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type)
                && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type));
            return type == typeof(Object) || type == typeof(TextAsset);
        }

        static Object LoadFile(string file, Type type)
        {
            return FromBytes(File.ReadAllBytes(file), Path.GetExtension(file), Path.GetFileNameWithoutExtension(file), type);
        }

        // an asset from a file's content, by its extension (also used for the files of an AssetBundle)
        internal static Object FromBytes(byte[] data, string ext, string name, Type type)
        {
            ext = ext.ToLowerInvariant();
            Object o;
            if (ext == ".prefab")
            {
                var go = PrefabLoader.Load(System.Text.Encoding.UTF8.GetString(data), name);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                return go.GetComponent(type);
            }
            if (ext == ".asset")
            {
                o = AssetLoader.Load(System.Text.Encoding.UTF8.GetString(data), type);
            }
            else if (s_ImageExt.Contains(ext) && type != typeof(Object) && type != typeof(TextAsset))
            {
                o = Placeholder(type);
            }
            else
            {
                o = new TextAsset(data);
            }
            if (o != null)
            {
                o.m_Name = name;
                PlayerLoop.RegisterAsset(o);
            }
            return o;
        }

        internal static bool FitsFile(string file, Type type)
        {
            return Fits(Path.GetExtension(file).ToLowerInvariant(), type);
        }

        // a blank object of a rendering type (sprite, texture, ...): the art is not here
        internal static Object Placeholder(Type type)
        {
            try { return (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { }
            var ctor = type.GetConstructor(new[] { typeof(int), typeof(int) });
            if (ctor != null) return (Object)ctor.Invoke(new object[] { 2, 2 });
            return (Object)RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
