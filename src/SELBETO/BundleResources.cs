/*
 * Loxodon resource loader whose scene loading first loads the bundle holding the scene, then loads
 * the scene with Unity's SceneManager. It feeds a single 0..1 progress value and state changes
 * into the promise. Scene activation is held back until the promise's AllowSceneActivation is set,
 * and the bundle handle is released in a finally block once the scene load ends.
 */
using Loxodon.Framework.Bundles;
using System.Collections;
using System.IO;
using Loxodon.Framework.Asynchronous;
using Loxodon.Log;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SELBETO
{
    /// <summary>
    /// 安装Loxodon资源管理器
    /// </summary>
    public class BundleResources : ResourcesBase
    {
        static readonly ILog log = LogManager.GetLogger(typeof(AbstractResources));
        public BundleResources(IPathInfoParser pathInfoParser, IBundleManager manager)
            : this(pathInfoParser, manager, false)
        {
        }

        public BundleResources(IPathInfoParser pathInfoParser, IBundleManager manager, bool useWeakCache)
            : base(pathInfoParser, manager, useWeakCache)
        {
        }

        /// <summary>
        /// 加载场景协程
        /// </summary>
        /// <param name="promise"></param>
        /// <param name="path"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        protected override IEnumerator DoLoadSceneAsync(ISceneLoadingPromise<Scene> promise, string path, LoadSceneMode mode = LoadSceneMode.Single )
        {
            float weight;
            AssetPathInfo pathInfo = this.pathInfoParser.Parse(path);
            // An unknown path finishes the promise at full progress with an error.
            if (pathInfo == null)
            {
                promise.Progress = 1f;
                promise.SetException(string.Format("Path Of \"{0}\" Not Find!", path));
                yield break;
            }

            // Waits one frame before requesting the bundle.
            yield return null;
            var loader = this.LoadBundle(pathInfo.BundleName, promise.Priority);
            // The bundle phase gets 0.9 of the bar if it must still load, or 0.95 if it is already
            // done, and the scene phase gets the rest. With a weight of 0.9, a half-loaded bundle
            // shows 0.45.
            if (!loader.IsDone)
            {
                weight = 0.9f;
            }
            else
            {
                weight = 0.95f;
            }

            loader.Callbackable().OnProgressCallback(p => promise.Progress = p * weight);
            while (!loader.IsDone)
            {
                yield return null;
            }

            if (loader.Exception != null)
            {
                promise.SetException(loader.Exception);
                yield break;
            }

            promise.State = LoadState.Loading;
            IBundle bundle = loader.Result;
            try
            {
                string name = Path.GetFileNameWithoutExtension(pathInfo.AssetName);
                // The scene is loaded by its file name without extension, so a path ending in
                // Main.unity loads Main.
                AsyncOperation async = SceneManager.LoadSceneAsync(name, mode);

                if (async == null)
                {
                    promise.SetException(string.Format("Path Of \"{0}\" Not Find!", path));
                }
                else
                {
                    async.priority = promise.Priority;
                    // With activation off, Unity stops async.progress at 0.9, which ends the first
                    // loop; during that loop a weight of 0.9 and scene progress of 0.5 give 0.925.
                    async.allowSceneActivation = false;

                    while (async.progress < 0.9f)
                    {
                        promise.Progress = weight + (0.95f - weight) * async.progress;
                        yield return waitForSeconds;
                    }

                    // At a weight of 0.9 this reaches 0.99, and the state becomes LoadSceneDone,
                    // letting the caller decide when to activate.
                    promise.Progress = weight + (1 - weight) * async.progress;
                    promise.State = LoadState.LoadSceneDone;
                    while (!async.isDone)
                    {
                        // Activation is switched on once, and only after the promise allows it;
                        // progress reaches 1 only when the result is set.
                        if (promise.AllowSceneActivation)
                        {
                            if (!async.allowSceneActivation)
                                async.allowSceneActivation = promise.AllowSceneActivation;
                        }

                        promise.Progress = weight + (1f - weight) * async.progress;
                        yield return waitForSeconds;
                    }

                    Scene result = SceneManager.GetSceneByName(Path.GetFileNameWithoutExtension(pathInfo.AssetName));

                    if (!result.IsValid())
                    {
                        promise.SetException(string.Format("Path Of \"{0}\" Not Find!", path));
                    }
                    else
                    {
                        promise.Progress = 1f;
                        promise.SetResult(result);
                        async = null;
                    }
                }
            }
            finally
            {
                // Disposes the bundle handle on every outcome after the bundle loads, including
                // when the scene is not found.
                bundle.Dispose();
            }
        }
    }
}
