/*
 * Subclass of Loxodon's AbstractResources that loads assets synchronously. The path parser
 * resolves each asset path to a bundle name and asset name, and a cache keyed by the full path is
 * checked before the bundle is asked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using Loxodon.Framework.Bundles;
using Loxodon.Framework.Asynchronous;
using Loxodon.Log;
using Loxodon.Framework.Async;
using Loxodon.Framework.Execution;
using UnityEngine.Networking;
using System;
using Loxodon.Framework.Examples.Bundle;

namespace SELBETO
{
    public class ResourcesBase : AbstractResources
    {
        /// <summary>
        /// Registered under AbstractResources, so messages from this class carry the base class's
        /// logger name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(AbstractResources));

        /// <summary>
        /// Turns weak caching on by passing true to the three-argument constructor.
        /// </summary>
        public ResourcesBase(IPathInfoParser pathInfoParser, IBundleManager manager) : this(pathInfoParser, manager, true)
        {

        }

        public ResourcesBase(IPathInfoParser pathInfoParser, IBundleManager manager, bool useWeakCache) : base(pathInfoParser, manager, useWeakCache)
        {
            
        }
        protected override IEnumerator DoLoadSceneAsync(ISceneLoadingPromise<Scene> promise, string path, LoadSceneMode mode = LoadSceneMode.Single)
        {
            yield return 0;
        }

        /// <summary>
        /// Arguments are validated, and the path is parsed before the cache is checked, so a path
        /// the parser rejects throws even if it was cached. A bundle that cannot be found logs a
        /// warning and yields null. Only non-null assets are cached, so a failed load is tried
        /// again on the next call.
        /// </summary>
        public override UnityEngine.Object LoadAsset(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path", "不能为空！");

            if (type == null)
                throw new ArgumentNullException("type");

            AssetPathInfo pathInfo = this.pathInfoParser.Parse(path);
            if (pathInfo == null)
                throw new Exception(string.Format("asset path info not found ! [{0}]", path));

            var cachedAsset = GetCache<UnityEngine.Object>(path);
            if (cachedAsset != null)
                return cachedAsset;

            IBundle bundle = this.GetBundle(pathInfo.BundleName);
            if (bundle == null)
            {
                if (log.IsWarnEnabled)
                    log.WarnFormat("asset bundle not found ! [{0}]", path);
                return null;
            }
            UnityEngine.Object asset = bundle.LoadAsset(pathInfo.AssetName, type);
            if (asset != null)
            {
                AddCache(path, asset);
            }
            return asset;
        }

        /// <summary>
        /// Generic variant with the same order of steps; it has no type argument to check and
        /// returns default(T) when the bundle is missing.
        /// </summary>
        public override T LoadAsset<T>(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path", "不能为空！");

            AssetPathInfo pathInfo = this.pathInfoParser.Parse(path);
            if (pathInfo == null)
                throw new Exception(string.Format("asset path info not found ! [{0}]", path));

            var cachedAsset = GetCache<T>(path);

            if (cachedAsset != null)
                return cachedAsset;

            IBundle bundle = this.GetBundle(pathInfo.BundleName);
            if (bundle == null)
            {
                if (log.IsWarnEnabled)
                    log.WarnFormat("asset bundle not found ! [{0}]", path);
                return default(T);
            }

            T asset = bundle.LoadAsset<T>(pathInfo.AssetName);
            if (asset != null)
            {
                AddCache(path, asset);
            }
            return asset;
        }
    }
}
