// Stand-in for Loxodon Framework's bundle manifest (Loxodon.Framework.Bundles): BundleInfo records,
// the manifest with its bundleInfos/bundles fields, the manifest loader, and the bundle folders.
// A manifest here is a JSON file: {"bundleInfos":[{"name":"ui","filename":"ui","published":true,
// "encoding":"","fileSize":0,"assets":["Assets/PackAsset/AppAsset/UI/Menu.prefab"]}]}.
// A bundle is a folder named by its filename beside the manifest (see BundleLoader).
using System;
using System.Collections.Generic;
using System.IO;
using Loxodon.Framework.Asynchronous;
using Newtonsoft.Json;
using UnityEngine;

namespace Loxodon.Framework.Bundles
{
    [Serializable]
    public class BundleInfo
    {
        [SerializeField, JsonProperty("name")] private string name;
        [SerializeField, JsonProperty("variant")] private string variant;
        [SerializeField, JsonProperty("filename")] private string filename;
        [SerializeField, JsonProperty("encoding")] private string encoding;
        [SerializeField, JsonProperty("published")] private bool published = true;
        [SerializeField, JsonProperty("fileSize")] private long fileSize;
        [SerializeField, JsonProperty("assets")] private string[] assets;

        public BundleInfo()
        {
        }

        public string Name { get { return name; } }
        public string Variant { get { return variant; } }
        /// <summary>The folder name of the bundle; the bundle name when none is given.</summary>
        public string Filename { get { return string.IsNullOrEmpty(filename) ? name : filename; } }
        public string Encoding { get { return encoding; } }
        public bool IsEncrypted { get { return !string.IsNullOrEmpty(encoding); } }
        public bool Published { get { return published; } }
        public long FileSize { get { return fileSize; } }
        public string[] Assets { get { return assets ?? new string[0]; } }

        public override string ToString()
        {
            return Name;
        }
    }

    public class BundleManifest
    {
        // Read and written directly by the project's BundleManifestExtension.
        [JsonProperty("bundleInfos")]
        public BundleInfo[] bundleInfos = new BundleInfo[0];
        [JsonIgnore]
        public Dictionary<string, BundleInfo> bundles = new Dictionary<string, BundleInfo>();

        public BundleManifest()
        {
        }

        public BundleManifest(BundleInfo[] bundleInfos)
        {
            this.bundleInfos = bundleInfos ?? new BundleInfo[0];
            foreach (var info in this.bundleInfos)
            {
                if (info != null && info.Name != null && !bundles.ContainsKey(info.Name))
                    bundles.Add(info.Name, info);
            }
        }

        /// <summary>Kept as given; every bundle is served whatever its variant.</summary>
        public string[] ActiveVariants { get; set; }

        public virtual BundleInfo[] GetAll()
        {
            return bundleInfos;
        }

        public virtual BundleInfo GetBundleInfo(string bundleName)
        {
            BundleInfo info;
            if (bundleName != null && bundles.TryGetValue(bundleName, out info))
                return info;
            return null;
        }
    }

    public interface IBundleManifestLoader
    {
        BundleManifest Load(string path);
        IAsyncResult<BundleManifest> LoadAsync(string path);
    }

    public class BundleManifestLoader : IBundleManifestLoader
    {
        /// <summary>Null when the file is missing; a malformed file throws.</summary>
        public virtual BundleManifest Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            var read = JsonConvert.DeserializeObject<BundleManifest>(File.ReadAllText(path));
            return read == null ? null : new BundleManifest(read.bundleInfos);
        }

        /// <summary>Done at once: Result is the manifest, or null when the file is missing.</summary>
        public virtual IAsyncResult<BundleManifest> LoadAsync(string path)
        {
            var result = new ProgressResult<float, BundleManifest>();
            try
            {
                var manifest = Load(path);
                result.Progress = 1f;
                result.SetResult(manifest);
            }
            catch (Exception e)
            {
                result.SetException(e);
            }
            return result;
        }
    }

    public static class BundleSetting
    {
        private static string manifestFilename = "manifest.json";
        private static string bundleRoot = "bundles";

        public static string ManifestFilename
        {
            get { return manifestFilename; }
            set { manifestFilename = value; }
        }

        /// <summary>The folder under StreamingAssets (and under persistentDataPath) that holds the bundles.</summary>
        public static string BundleRoot
        {
            get { return bundleRoot; }
            set { bundleRoot = value; }
        }
    }

    public static class BundleUtil
    {
        /// <summary>Assets/StreamingAssets/bundles/, with a closing slash.</summary>
        public static string GetReadOnlyDirectory()
        {
            return Application.streamingAssetsPath + "/" + BundleSetting.BundleRoot + "/";
        }

        /// <summary>persistentDataPath/bundles/, with a closing slash.</summary>
        public static string GetStorableDirectory()
        {
            return Application.persistentDataPath + "/" + BundleSetting.BundleRoot + "/";
        }

        /// <summary>There is no download cache here.</summary>
        public static bool ExistsInCache(BundleInfo bundleInfo)
        {
            return false;
        }

        public static bool ExistsInReadOnlyDirectory(BundleInfo bundleInfo)
        {
            return bundleInfo != null && Directory.Exists(GetReadOnlyDirectory() + bundleInfo.Filename);
        }

        public static bool ExistsInStorableDirectory(BundleInfo bundleInfo)
        {
            return bundleInfo != null && Directory.Exists(GetStorableDirectory() + bundleInfo.Filename);
        }
    }
}
