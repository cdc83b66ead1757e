// Stand-in for Loxodon Framework's resource API (Loxodon.Framework.Bundles: IResources,
// AbstractResources, the scene loading result/promise, ResourcesExtensions.InResources): assets
// are asked for by path, the path parser names the bundle, the bundle manager loads it. Scene
// loading runs the subclass's DoLoadSceneAsync as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Loxodon.Framework.Asynchronous;
using Loxodon.Framework.Execution;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Loxodon.Framework.Bundles
{
    public interface ISceneLoadingResult<T> : IProgressResult<float, T>
    {
    }

    public interface ISceneLoadingPromise<T> : IPromise<T>
    {
        float Progress { get; set; }
        LoadState State { get; set; }
        int Priority { get; set; }
        bool AllowSceneActivation { get; set; }
    }

    public class SceneLoadingResult<T> : ProgressResult<float, T>, ISceneLoadingResult<T>, ISceneLoadingPromise<T>
    {
        public SceneLoadingResult()
        {
            AllowSceneActivation = true;
        }

        public LoadState State { get; set; }
        public int Priority { get; set; }
        public bool AllowSceneActivation { get; set; }
    }

    public interface IResources
    {
        Object LoadAsset(string path);
        Object LoadAsset(string path, Type type);
        T LoadAsset<T>(string path) where T : Object;
        IProgressResult<float, T> LoadAssetAsync<T>(string path) where T : Object;
        IProgressResult<float, IBundle> LoadBundle(string bundleName);
        IProgressResult<float, IBundle> LoadBundle(string bundleName, int priority);
        IProgressResult<float, IBundle[]> LoadBundle(string[] bundleNames, int priority);
        ISceneLoadingResult<Scene> LoadSceneAsync(string path, LoadSceneMode mode = LoadSceneMode.Single);
    }

    public abstract class AbstractResources : IResources
    {
        protected IPathInfoParser pathInfoParser;
        protected IBundleManager bundleManager;
        protected WaitForSecondsRealtime waitForSeconds = new WaitForSecondsRealtime(0.02f);
        private readonly bool useWeakCache;
        private readonly Dictionary<string, WeakReference> cache = new Dictionary<string, WeakReference>();

        protected AbstractResources(IPathInfoParser pathInfoParser, IBundleManager manager, bool useWeakCache)
        {
            this.pathInfoParser = pathInfoParser;
            this.bundleManager = manager;
            this.useWeakCache = useWeakCache;
        }

        /// <summary>Null unless the weak cache is on and holds a live asset for the path.</summary>
        protected virtual T GetCache<T>(string path) where T : Object
        {
            WeakReference reference;
            if (!useWeakCache || path == null || !cache.TryGetValue(path, out reference))
                return null;
            var asset = reference.Target as T;
            if (asset == null)
                cache.Remove(path);
            return asset;
        }

        protected virtual void AddCache<T>(string path, T obj) where T : Object
        {
            if (useWeakCache && path != null && obj != null)
                cache[path] = new WeakReference(obj);
        }

        /// <summary>The bundle if it is loaded already (see BundleManager.GetBundle).</summary>
        protected virtual IBundle GetBundle(string bundleName)
        {
            return bundleManager.GetBundle(bundleName);
        }

        public virtual Object LoadAsset(string path)
        {
            return LoadAsset(path, typeof(Object));
        }

        public virtual Object LoadAsset(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            if (type == null)
                throw new ArgumentNullException("type");
            // This stub never calls GetCache or AddCache, so a cached asset is neither returned
            // nor stored here, unlike the framework's LoadAsset, which checks the weak cache by
            // path first and caches what it loads.
            AssetPathInfo info = pathInfoParser.Parse(path);
            if (info == null)
                throw new Exception(string.Format("Not found the AssetPathInfo for path \"{0}\".", path));
            IBundle bundle = GetBundle(info.BundleName);
            return bundle == null ? null : bundle.LoadAsset(info.AssetName, type);
        }

        public virtual T LoadAsset<T>(string path) where T : Object
        {
            return LoadAsset(path, typeof(T)) as T;
        }

        /// <summary>Loads the asset's bundle, then the asset; the result comes back done.</summary>
        public virtual IProgressResult<float, T> LoadAssetAsync<T>(string path) where T : Object
        {
            var result = new ProgressResult<float, T>();
            try
            {
                if (string.IsNullOrEmpty(path))
                    throw new ArgumentNullException("path");
                AssetPathInfo info = pathInfoParser.Parse(path);
                if (info == null)
                    throw new Exception(string.Format("Not found the AssetPathInfo for path \"{0}\".", path));
                // The result is read at once, which works only because this stub's bundle manager
                // settles it before returning, whereas the framework's LoadAssetAsync waits for
                // the bundle in a coroutine.
                var loading = LoadBundle(info.BundleName, 0);
                if (loading.Exception != null)
                    throw loading.Exception;
                using (IBundle bundle = loading.Result)
                {
                    T asset = bundle.LoadAsset<T>(info.AssetName);
                    if (asset == null)
                        throw new Exception(string.Format("Not found the asset \"{0}\".", path));
                    result.Progress = 1f;
                    result.SetResult(asset);
                }
            }
            catch (Exception e)
            {
                result.SetException(e);
            }
            return result;
        }

        public virtual IProgressResult<float, IBundle> LoadBundle(string bundleName)
        {
            return LoadBundle(bundleName, 0);
        }

        public virtual IProgressResult<float, IBundle> LoadBundle(string bundleName, int priority)
        {
            return bundleManager.LoadBundle(bundleName, priority);
        }

        public virtual IProgressResult<float, IBundle[]> LoadBundle(string[] bundleNames, int priority)
        {
            return bundleManager.LoadBundle(bundleNames, priority);
        }

        /// <summary>
        /// Runs DoLoadSceneAsync as a coroutine. If it throws, or ends without settling the
        /// promise, the result fails.
        /// </summary>
        public virtual ISceneLoadingResult<Scene> LoadSceneAsync(string path, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var result = new SceneLoadingResult<Scene>();
            Executors.RunOnCoroutine(Guard(DoLoadSceneAsync(result, path, mode), result, path));
            return result;
        }

        private static IEnumerator Guard(IEnumerator routine, IPromise promise, string path)
        {
            while (true)
            {
                object current;
                try
                {
                    if (!routine.MoveNext())
                        break;
                    current = routine.Current;
                }
                catch (Exception e)
                {
                    promise.SetException(e);
                    yield break;
                }
                yield return current;
            }
            if (!promise.IsDone)
                promise.SetException(string.Format("The scene \"{0}\" was not loaded.", path));
        }

        protected abstract IEnumerator DoLoadSceneAsync(ISceneLoadingPromise<Scene> promise, string path, LoadSceneMode mode = LoadSceneMode.Single);
    }

    public static class ResourcesExtensions
    {
        /// <summary>
        /// The same requests served from Unity's Resources folder in place of bundles: a path is
        /// the Resources path, with or without its extension.
        /// </summary>
        public static IResources InResources(this IResources resources)
        {
            return new LocalResources();
        }
    }

    internal class LocalResources : IResources
    {
        private static string ResourcePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            string p = path.Replace('\\', '/');
            int slash = p.LastIndexOf('/');
            int dot = p.LastIndexOf('.');
            return dot > slash ? p.Substring(0, dot) : p;
        }

        public Object LoadAsset(string path)
        {
            return LoadAsset(path, typeof(Object));
        }

        public Object LoadAsset(string path, Type type)
        {
            return UnityEngine.Resources.Load(ResourcePath(path), type);
        }

        public T LoadAsset<T>(string path) where T : Object
        {
            return LoadAsset(path, typeof(T)) as T;
        }

        public IProgressResult<float, T> LoadAssetAsync<T>(string path) where T : Object
        {
            var result = new ProgressResult<float, T>();
            try
            {
                T asset = LoadAsset<T>(path);
                if (asset == null)
                    throw new Exception(string.Format("Not found the asset \"{0}\".", path));
                result.Progress = 1f;
                result.SetResult(asset);
            }
            catch (Exception e)
            {
                result.SetException(e);
            }
            return result;
        }

        public IProgressResult<float, IBundle> LoadBundle(string bundleName)
        {
            return LoadBundle(bundleName, 0);
        }

        public IProgressResult<float, IBundle> LoadBundle(string bundleName, int priority)
        {
            var result = new ProgressResult<float, IBundle>();
            result.SetException(new NotSupportedException("No bundles in the Resources folder."));
            return result;
        }

        public IProgressResult<float, IBundle[]> LoadBundle(string[] bundleNames, int priority)
        {
            var result = new ProgressResult<float, IBundle[]>();
            result.SetException(new NotSupportedException("No bundles in the Resources folder."));
            return result;
        }

        /// <summary>Loads the scene named by the path's file name.</summary>
        public ISceneLoadingResult<Scene> LoadSceneAsync(string path, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var result = new SceneLoadingResult<Scene>();
            Executors.RunOnCoroutine(LoadScene(result, path, mode));
            return result;
        }

        private static IEnumerator LoadScene(SceneLoadingResult<Scene> result, string path, LoadSceneMode mode)
        {
            string name = string.IsNullOrEmpty(path) ? null : Path.GetFileNameWithoutExtension(path);
            AsyncOperation operation = string.IsNullOrEmpty(name) ? null : SceneManager.LoadSceneAsync(name, mode);
            if (operation == null)
            {
                result.SetException(string.Format("The scene \"{0}\" is not found.", path));
                yield break;
            }
            yield return operation;
            result.Progress = 1f;
            result.SetResult(SceneManager.GetSceneByName(name));
        }
    }
}
