// Stand-in for UnityEngine.AssetBundle. A bundle here is a zip archive of asset files in the forms Resources.Load reads
// (.prefab and .asset JSON, text files, images); an asset's name is its file name without the extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, (byte[] data, string ext)> m_Files = new Dictionary<string, (byte[], string)>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_Names = new List<string>();
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        AssetBundle() { }

        /// <summary>
        /// Unity refuses to load a bundle whose contents are already loaded from another bundle and
        /// returns null; this stub has no such check, so the same bytes can load twice into
        /// separate bundles.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            var ab = new AssetBundle();
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        var ms = new MemoryStream();
                        using (var s = e.Open()) s.CopyTo(ms);
                        var name = Path.GetFileNameWithoutExtension(e.Name);
                        ab.m_Files[name] = (ms.ToArray(), Path.GetExtension(e.Name));
                        ab.m_Files[e.FullName] = ab.m_Files[name];
                        ab.m_Names.Add(e.FullName.ToLowerInvariant());
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("AssetBundle.LoadFromMemory: not a bundle the stand-in can read");
                return null;
            }
            PlayerLoop.RegisterAsset(ab);
            return ab;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (name == null) return null;
            var key = Path.GetFileNameWithoutExtension(name);
            if (!m_Files.TryGetValue(name, out var f) && !m_Files.TryGetValue(key, out f)) return null;
            var cacheKey = key + "|" + typeof(T).FullName;
            if (m_Loaded.TryGetValue(cacheKey, out var o) && IsAlive(o)) return o as T;
            o = Resources.FromBytes(f.data, f.ext, key, typeof(T));
            m_Loaded[cacheKey] = o;
            return o as T;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var n in m_Names)
            {
                if (!Resources.FitsFile(n, typeof(T))) continue;
                var a = LoadAsset<T>(n);
                if (a != null && !list.Contains(a)) list.Add(a);
            }
            return list.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            return m_Names.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var o in m_Loaded.Values) PlayerLoop.DestroyNow(o);
            m_Loaded.Clear();
            m_Files.Clear();
            m_Destroyed = true;
        }
    }
}
