// Stand-in for Loxodon Framework's loaded bundle (Loxodon.Framework.Bundles.IBundle). In place of
// Unity's binary asset bundles, a bundle is a folder of files and an asset is one file in it,
// loaded by Unity's stand-in as the asked type (a GameObject from a .prefab file, a TextAsset from
// a text file, ...). Every load hands out its own handle; the folder stays loaded until every
// handle is disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Object = UnityEngine.Object;

namespace Loxodon.Framework.Bundles
{
    public interface IBundle : IDisposable
    {
        string Name { get; }
        Object LoadAsset(string name, Type type);
        T LoadAsset<T>(string name) where T : Object;
        T[] LoadAllAssets<T>() where T : Object;
    }

    /// <summary>One loaded bundle folder, shared by its handles.</summary>
    internal class FolderBundle
    {
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        internal int refCount;

        public FolderBundle(BundleInfo info, string folder)
        {
            Info = info;
            Folder = folder;
        }

        public BundleInfo Info { get; private set; }
        public string Folder { get; private set; }

        private IEnumerable<string> Files()
        {
            if (!Directory.Exists(Folder))
                return Enumerable.Empty<string>();
            return Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal);
        }

        private string Relative(string file)
        {
            return Path.GetRelativePath(Folder, file).Replace('\\', '/');
        }

        private static string WithoutExtension(string path)
        {
            int slash = path.LastIndexOf('/');
            int dot = path.LastIndexOf('.');
            return dot > slash ? path.Substring(0, dot) : path;
        }

        /// <summary>
        /// The file for an asset name: the name is the file's path in the folder, a tail of it
        /// at a '/', or a longer path that ends with it (an asset path from the manifest);
        /// with or without the extension, without regard to case.
        /// </summary>
        public string FindFile(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            string wanted = name.Replace('\\', '/');
            foreach (var withExtension in new[] { true, false })
            {
                foreach (var file in Files())
                {
                    string rel = Relative(file);
                    string a = withExtension ? rel : WithoutExtension(rel);
                    string b = withExtension ? wanted : WithoutExtension(wanted);
                    if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase)
                        || a.EndsWith("/" + b, StringComparison.OrdinalIgnoreCase)
                        || b.EndsWith("/" + a, StringComparison.OrdinalIgnoreCase))
                        return file;
                }
            }
            return null;
        }

        public Object Load(string name, Type type)
        {
            string file = FindFile(name);
            return file == null ? null : LoadFile(file, type);
        }

        // A file loaded once is handed out again while the bundle stays loaded, as Unity does.
        private Object LoadFile(string file, Type type)
        {
            string key = type.FullName + "|" + file;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null)
                return asset;
            asset = AssetFiles.Load(file, type);
            if (asset != null)
                loaded[key] = asset;
            return asset;
        }

        public T[] LoadAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var file in Files())
            {
                if (!AssetFiles.CanLoad(file, typeof(T)))
                    continue;
                var asset = LoadFile(file, typeof(T)) as T;
                if (asset != null)
                    list.Add(asset);
            }
            return list.ToArray();
        }
    }

    /// <summary>A handle on a loaded folder; Dispose of an owning handle gives it back once.</summary>
    internal class BundleHandle : IBundle
    {
        private readonly BundleManager manager;
        private readonly FolderBundle bundle;
        private readonly bool owning;
        private bool disposed;

        public BundleHandle(BundleManager manager, FolderBundle bundle, bool owning)
        {
            this.manager = manager;
            this.bundle = bundle;
            this.owning = owning;
        }

        public string Name { get { return bundle.Info.Name; } }

        public Object LoadAsset(string name, Type type)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (type == null)
                throw new ArgumentNullException("type");
            Check();
            return bundle.Load(name, type);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            Check();
            return bundle.LoadAll<T>();
        }

        private void Check()
        {
            if (disposed)
                throw new ObjectDisposedException(Name);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (owning)
                manager.Release(bundle);
        }
    }
}

namespace Loxodon.Framework.Bundles
{
    /// <summary>An asset from a file of a bundle folder, made by Unity's stand-in as Resources.Load makes it.</summary>
    internal static class AssetFiles
    {
        public static bool CanLoad(string file, Type type)
        {
            return UnityEngine.Resources.FitsFile(file, type);
        }

        /// <summary>Null when the file doesn't fit the type; a file that can't be read is logged.</summary>
        public static Object Load(string file, Type type)
        {
            if (!CanLoad(file, type))
                return null;
            try
            {
                return UnityEngine.Resources.FromBytes(File.ReadAllBytes(file), Path.GetExtension(file), Path.GetFileNameWithoutExtension(file), type);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(new Exception("Bundle asset " + file + ": " + e.Message, e));
                return null;
            }
        }
    }
}
