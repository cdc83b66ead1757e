/*
 * Extension methods that merge one Loxodon BundleManifest into another or take it back out. They
 * edit both the target's bundleInfos array and its name-keyed bundles dictionary, matching bundles
 * by name.
 */
using System.Collections.Generic;
using Loxodon.Framework.Bundles;

namespace SELBETO
{
    /// <summary>
    /// Bundle Manifest扩展方法
    /// </summary>
    public static class BundleManifestExtension
    {
        /// <summary>
        /// 将其他Manifest信息增加到BundleManifest列表
        /// </summary>
        /// <param name="bundleManifest"></param>
        /// <param name="manifest"></param>
        public static void AddManifest(this BundleManifest bundleManifest, BundleManifest manifest)
        {
            BundleInfo[] bundles = manifest.GetAll();

            // The array is copied into a list, appended to, and written back as a new array.
            List<BundleInfo> result = ToList(bundleManifest.bundleInfos);

            for (int i = 0; i < bundles.Length; i++)
            {
                // Every incoming bundle is appended to the array even when its name is already
                // present. The dictionary keeps the existing entry for a duplicate name, so
                // lookups by name still find the first one.
                result.Add(bundles[i]);

                if (!bundleManifest.bundles.ContainsKey(bundles[i].Name))
                {
                    bundleManifest.bundles.Add(bundles[i].Name, bundles[i]);
                }
            }

            bundleManifest.bundleInfos = result.ToArray(); ;
        }

        /// <summary>
        /// 将BundleManifest中包含的Manifest清除
        /// </summary>
        /// <param name="bundleManifest"></param>
        /// <param name="manifest"></param>
        public static void RemoveManifest(this BundleManifest bundleManifest, BundleManifest manifest)
        {
            BundleInfo[] bundles = manifest.GetAll();

            List<BundleInfo> bundleInfoes = ToList(bundleManifest.bundleInfos);
            List<BundleInfo> result = new List<BundleInfo>();

            // Any entry whose name appears in the removed manifest is dropped from the array, and
            // that name is removed from the dictionary whichever manifest the entry came from. A
            // name added twice loses both array entries.
            foreach (var bundleInfo in bundleInfoes)
            {
                bool contained = false;
                for (int j = 0; j < bundles.Length; j++)
                {
                    if (string.Equals(bundleInfo.Name, bundles[j].Name))
                    {
                        contained = true;
                        break;
                    }
                }

                if (!contained)
                {
                    result.Add(bundleInfo);
                    continue;
                }

                if (bundleManifest.bundles.ContainsKey(bundleInfo.Name))
                {
                    bundleManifest.bundles.Remove(bundleInfo.Name);
                }
            }

            bundleManifest.bundleInfos = result.ToArray(); ;
        }

        /// <summary>
        /// Element-by-element copy into a new list.
        /// </summary>
        private static List<BundleInfo> ToList(BundleInfo[] _bundleInfos)
        {
            List<BundleInfo> list = new List<BundleInfo>();
            for (int i = 0; i < _bundleInfos.Length; i++)
            {
                list.Add(_bundleInfos[i]);
            }

            return list;
        }
    }
}
