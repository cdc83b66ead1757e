/*
 * Resolves asset paths to the names of the bundles that contain them, using a lookup built from a
 * BundleManifest. Assigning BundleManifest, which the constructor also does, adds entries from the
 * new manifest, and Parse then matches a path case-insensitively against them.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Loxodon.Framework.Bundles;

namespace SELBETO
{
    public class SelbetoMappingPathInfoParser : IPathInfoParser
    {
        private BundleManifest bundleManifest;
        private IDictionary<string, string> dict = new Dictionary<string, string>();

        public SelbetoMappingPathInfoParser(BundleManifest manifest)
        {
            BundleManifest = manifest;
        }

        public BundleManifest BundleManifest
        {
            get { return bundleManifest; }
            set
            {
                this.bundleManifest = value;
                this.Initialize();
            }
        }

        protected virtual void Initialize()
        {
            if (dict == null)
                dict = new Dictionary<string, string>();
            // Keys are lower-cased asset paths with a leading asset or assets folder stripped, so
            // Assets/Video/Panel.prefab becomes video/panel.prefab.
            var regex = new Regex(@"^(asset|assets)[/\\]+", RegexOptions.IgnoreCase);
            BundleInfo[] bundles = bundleManifest.GetAll();

            for (int i = 0; i < bundles.Length; i ++)
            {
                BundleInfo bundle = bundles[i];
                // Only published bundles are indexed. The dictionary is not cleared, so entries
                // from an earlier manifest remain, and a later bundle listing the same path
                // replaces the stored bundle name.
                if (bundle.Published)
                {
                    string[] assets = bundle.Assets;
                    for (int j = 0; j < assets.Length; j++)
                    {
                        string a = assets[j].ToLower();
                        var c = regex.Replace(a, "");
                     
                        dict[c] = bundle.Name;
                    }
                }
            }
        }

        public virtual AssetPathInfo Parse(string path)
        {
            string bundleName;
            // Parse only lowercases the path, so callers must pass it without the assets prefix;
            // the result carries the original-case path, and an unknown path returns null.
            if (!dict.TryGetValue(path.ToLower(), out bundleName))
                return null;
            return new AssetPathInfo(bundleName, path);
        }
    }
}
