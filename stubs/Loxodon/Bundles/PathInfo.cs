// Stand-in for Loxodon Framework's asset path parsers (Loxodon.Framework.Bundles): they map an
// asset path to the bundle that holds it.
using System;
using System.Collections.Generic;

namespace Loxodon.Framework.Bundles
{
    public class AssetPathInfo
    {
        public AssetPathInfo(string bundleName, string assetName)
        {
            BundleName = bundleName;
            AssetName = assetName;
        }

        public string BundleName { get; private set; }
        public string AssetName { get; private set; }
    }

    public interface IPathInfoParser
    {
        AssetPathInfo Parse(string path);
    }

    public abstract class PathInfoParser : IPathInfoParser
    {
        public virtual BundleManifest BundleManifest { get; set; }

        public abstract AssetPathInfo Parse(string path);
    }

    /// <summary>
    /// Maps the assets of the published bundles. A path is found by the asset's full path or by
    /// any tail of it at a '/' ("Assets/PackAsset/AppAsset/UI/Menu.prefab" is found as
    /// "UI/Menu.prefab" too), without regard to case; when two assets share a tail, the first
    /// bundle in the manifest wins.
    /// </summary>
    public class AutoMappingPathInfoParser : PathInfoParser
    {
        private readonly Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private BundleManifest manifest;

        public AutoMappingPathInfoParser(BundleManifest manifest)
        {
            BundleManifest = manifest;
        }

        public override BundleManifest BundleManifest
        {
            get { return manifest; }
            set
            {
                manifest = value;
                map.Clear();
                if (manifest == null)
                    return;
                foreach (var bundle in manifest.GetAll())
                {
                    if (bundle == null || !bundle.Published)
                        continue;
                    foreach (var asset in bundle.Assets)
                    {
                        string path = asset.Replace('\\', '/');
                        while (true)
                        {
                            if (!map.ContainsKey(path))
                                map.Add(path, bundle.Name);
                            int slash = path.IndexOf('/');
                            if (slash < 0)
                                break;
                            path = path.Substring(slash + 1);
                        }
                    }
                }
            }
        }

        public override AssetPathInfo Parse(string path)
        {
            string bundleName;
            if (string.IsNullOrEmpty(path) || !map.TryGetValue(path.Replace('\\', '/'), out bundleName))
                return null;
            return new AssetPathInfo(bundleName, path);
        }
    }
}
