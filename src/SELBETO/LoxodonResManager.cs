/*
 * Loads assets, scenes and asset bundles through a Loxodon IResources instance that is built from
 * a bundle manifest by a LoxodonResource helper and registered in the application context's
 * container. Caller IDs are turned into asset paths by LoxodonResource.TryGetValue, except in
 * local mode, where the ID itself is the path. OnCreate must run first because it creates the
 * helper, and Initial or IEInitialize must run before any load, since mResources stays null until
 * then. Bundles loaded here are cached by name in dicBundles and disposed when removed. Async
 * loaders report progress each frame, then call the completion callback and report 1 on success.
 */
using Loxodon.Framework.Asynchronous;
using Loxodon.Framework.Bundles;
using Loxodon.Framework.Contexts;
using Loxodon.Framework.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace SELBETO
{

    /// <summary>
    /// Loxodon管理类
    /// </summary>
    public class LoxodonResManager : ResourceLoaderBase<LoxodonResManager>,IResLoad
    {
        /// <summary>
        /// Provides the IResources instances and the ID-to-path table that every loader below
        /// consults.
        /// </summary>
        LoxodonResource loxodonResource;
        private Loxodon.Framework.Contexts.ApplicationContext mContext;
        /// <summary>
        /// Asset bundle 管理类
        /// </summary>
        private IResources mResources;
        /// <summary>
        /// Bundles loaded through LoadAssetBundle or LoadAssetBundles, keyed by bundle name;
        /// entries are disposed by RemoveAssetBundle and RemoveAllAssetBundle.
        /// </summary>
        Dictionary<string, IBundle> dicBundles = new Dictionary<string, IBundle>();
        /// <summary>
        /// 是否使用读本地资源,开发模式请打开
        /// </summary>
        bool mIsLocalResource = false;
        /// <summary>
        /// Last progress of the running LoadAssetBundles call; being a field, it is shared by every
        /// batch load.
        /// </summary>
        float _progress;
        float _tmp;

        public ApplicationContext GetContext { get => mContext; }
        public IResources Resources { get => mResources; }

        public LoxodonResManager() { }

        /// <summary>
        /// Recreates the bundle cache and the helper; both initialization methods depend on the
        /// helper created here.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            dicBundles = new Dictionary<string, IBundle>();
            loxodonResource = new LoxodonResource();
        }

        /// <summary>
        /// Coroutine form of Initial: it waits one frame after fetching the context, then waits for
        /// the manifest load from the "bundles" path.
        /// </summary>
        public override IEnumerator IEInitialize()
        {
            mContext = Loxodon.Framework.Contexts.Context.GetApplicationContext();
            yield return null;
            // The callback sets mResources, so the registration below happens only after this load
            // has finished.
            yield return loxodonResource.LoadAsynResource("bundles", BundleSetting.ManifestFilename,(_res)=> { mResources = _res; });
            mContext.GetContainer().Register<IResources>(mResources);
        }

        /// <summary>
        /// Synchronous initialization that reads the manifest from the read-only bundle directory.
        /// </summary>
        public override void Initial()
        {
            mContext = Loxodon.Framework.Contexts.Context.GetApplicationContext();
            mResources = loxodonResource.GetResource(BundleUtil.GetReadOnlyDirectory(), BundleSetting.ManifestFilename);
            mContext.GetContainer().Register<IResources>(mResources);
        }

        /// <summary>
        /// Replaces mResources when the load completes but does not register it, so
        /// SetLocalResource(false) later takes the service from the context instead of this
        /// instance.
        /// </summary>
        public IEnumerator LoadAsynResource(string _Path)
        {
            yield return loxodonResource.LoadAsynResource(_Path, BundleSetting.ManifestFilename, (result) => { mResources = result;});
        }

        //-------Common-------
        public void LoadResource(string _Path)
        {
            mResources = loxodonResource.GetResource(_Path, BundleSetting.ManifestFilename);
        }

        /// <summary>
        /// True replaces mResources with InResources() called on the current instance; false asks
        /// the context for its IResources service rather than keeping the current one.
        /// </summary>
        public void SetLocalResource(bool _isLocalResource = true)
        {
            if (_isLocalResource)
            {
                mResources = mResources.InResources();
            }
            else
            {
                mResources = mContext.GetService<IResources>();
            }

            // Set last so that, in local mode, ID lookups are skipped and the loaders below use the
            // ID as the path.
            mIsLocalResource = _isLocalResource;
        }

        public void LoadScene(string _sceneName, LoadSceneMode _lsm = LoadSceneMode.Single)
        {
        }

        /// <summary>
        /// The name is forwarded as an ID, so outside local mode it still goes through the path
        /// lookup.
        /// </summary>
        public IEnumerator LoadSceneAsyn(string _sceneName, Action<float> _lp = null, Action _lc = null)
        {
            yield return LoadSceneAsyn(_sceneName, LoadSceneMode.Single, _lp, _lc);
        }

        public IEnumerator LoadSceneAsyn(string _sceneID, LoadSceneMode _lsm = LoadSceneMode.Single, Action<float> _lp = null, Action _lc = null)
        {
            // In local mode the ID is used as the path; when the ID has no mapped path, nothing is
            // loaded.
            string _scenePath = _sceneID;
            if (!mIsLocalResource)
            {
                if (!loxodonResource.TryGetValue(_sceneID, out _scenePath))
                {
                    Debug.Log("加载场景找不到路径 : " + _sceneID);
                    yield break;
                }
            }
            // Progress is passed on once per frame while the load is pending.
            ISceneLoadingResult<Scene> sceneLoading = mResources.LoadSceneAsync(_scenePath, _lsm);
            while (!sceneLoading.IsDone)
            {
                if (_lp != null)
                {
                    _lp(sceneLoading.Progress);
                }
                yield return null;
            }
            // On failure neither callback runs, so progress never reaches 1.
            if (sceneLoading.Exception != null)
            {
                Debug.LogFormat("sceneLoading path={0} Exception = {1}", _scenePath, sceneLoading.Exception);
            }
            else
            {
                if (_lc != null)
                {
                    _lc();
                }
                if (_lp != null)
                {
                    _lp(1);
                }
            }
        }

        /// <summary>
        /// Unloads by scene name straight through SceneManager, bypassing both the ID lookup and
        /// mResources.
        /// </summary>
        public void UnloadScene(string _sceneName)
        {
            Debug.Log("正在卸载场景: " + _sceneName);
            Coroutine co = StartCoroutine(IEUnloadScene(_sceneName));
        }
        IEnumerator IEUnloadScene(string _sceneName)
        {
           
            yield return SceneManager.UnloadSceneAsync(_sceneName);
        }


        /// <summary>
        /// 加载资源
        /// </summary>
        public T LoadAsset<T>(string _assetPathID) where T : UnityEngine.Object
        {
            // For example, in local mode "UI/Panel" is loaded as is; otherwise it is first mapped
            // through the manifest table.
            string assetPath = _assetPathID;
            if (!mIsLocalResource)
            {
                if (!loxodonResource.TryGetValue(_assetPathID, out assetPath))
                {
                    Debug.Log("LoxodonManager LoadAsset Exception ,asset path not exist of path id is :" + _assetPathID);
                }
            }

            // In local mode the ID is used as the path; a missing ID ends here after being logged.
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }

            // Guards against calls made before Initial or IEInitialize has set the resources.
            if (mResources == null)
            {
                return null;
            }

            return mResources.LoadAsset<T>(assetPath);
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        public UnityEngine.Object LoadAsset(string _assetPathID)
        {
            // Same lookup as the generic overload, returning the asset without a type filter.
            string assetPath = _assetPathID;
            if (!mIsLocalResource)
            {
                if (!loxodonResource.TryGetValue(_assetPathID, out assetPath))
                {
                    Debug.Log("LoxodonManager LoadAsset Exception ,asset path not exist of path id is :" + _assetPathID);
                }
            }
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }
            return mResources.LoadAsset(assetPath);
        }


        /// <summary>
        /// 加载游戏物体
        /// </summary>
        public GameObject LoadGameObject(string _path)
        {
            // The ID resolution happens inside LoadAsset; the loaded prefab itself is never
            // returned, only a new instance made from it.
            GameObject go = LoadAsset<GameObject>(_path);
            if (go == null)
            {
                return null;
            }

            return UnityEngine.Object.Instantiate(go);//拷贝新的
        }

        /// <summary>
        /// 异步加载资源
        /// </summary>
        public IEnumerator LoadAssetAsyn(string _assetName, Action<float> _lp = null, Action<object> _lc = null)
        {
            // Unknown IDs are logged and end the coroutine without calling either callback.
            string _assetPath = _assetName;
            if (!mIsLocalResource)
            {
                if (!loxodonResource.TryGetValue(_assetName, out _assetPath))
                {
                    Debug.Log("LoxodonManager LoadAsset Exception ,asset path not exist of path id is :" + _assetName);
                }
            }


            if (string.IsNullOrEmpty(_assetPath))
            {
                yield break;
            }

            IProgressResult<float, UnityEngine.Object> iprogress = mResources.LoadAssetAsync<UnityEngine.Object>(_assetPath);
            while (!iprogress.IsDone)
            {
                if (_lp != null)
                {
                    _lp(iprogress.Progress);
                }
                yield return null;
            }

            if (_lc != null)
            {
                // The result goes out as object, so callers cast it; the callback runs before the
                // final progress of 1.
                _lc(iprogress.Result);
            }
            if (_lp != null)
            {
                _lp(1);
            }

        }

        /// <summary>
        /// 加载资源(异步)
        /// </summary>
        public IProgressResult<float, T> LoadAsyncAsset<T>(string _assetPathID) where T : UnityEngine.Object
        {
            // Returns the pending result so that the caller can poll or await it.
            string assetPath = _assetPathID;
            if (!mIsLocalResource)
            {
                if (!loxodonResource.TryGetValue(_assetPathID, out assetPath))
                {
                    Debug.Log("LoxodonManager LoadAsset Exception ,asset path not exist of path id is :" + _assetPathID);
                }
            }

            // Callers must check for null here, since no pending result is created for an unknown
            // ID.
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }

            return mResources.LoadAssetAsync<T>(assetPath);
        }

        //-------AssetBundle-------

        public IEnumerator LoadAssetBundle(string _abName, Action<float> _lp = null, Action _lc = null)
        {
            // Before initialization, the callbacks still fire as if loading succeeded, so waiting
            // callers move on even though no bundle exists.
            if (mResources == null)
            {
                if (_lc != null)
                {
                    _lc();
                }
                if (_lp != null)
                {
                    _lp(1);
                }
                yield break;
            }
            // A cached bundle counts as loaded, so no second request is made.
            if (dicBundles.ContainsKey(_abName))
            {
                Debug.Log(_abName);
                if (_lc != null)
                {
                    _lc();
                }
                if (_lp != null)
                {
                    _lp(1);
                }
                yield break;
            }
            IProgressResult<float,IBundle> iprogress = mResources.LoadBundle(_abName);
            while (!iprogress.IsDone)
            {
                if (_lp != null)
                {
                    _lp(iprogress.Progress);
                }
                yield return null;
            }
            // On failure nothing is cached and neither callback runs.
            if (iprogress.Exception != null)
            {
                Debug.LogWarningFormat("Loxodon Framework error load assetbundle checkout,Exception= {0}", iprogress.Exception);
                yield break;
            }
            if (_lc != null)
            {
                _lc();
            }
            if (_lp != null)
            {
                _lp(1);
            }
            // The bundle is cached only after the callbacks, so GetAllAssetObjects called from _lc
            // still returns null for it.
            dicBundles.Add(_abName, iprogress.Result);
        }

        public IEnumerator LoadAssetBundles(string[] _abNames, Action<float> _lp = null, Action _lc = null)
        {
            // Uses priority 1 by default.
            yield return LoadAssetBundles(_abNames, 1, _lp, _lc);
        }

        /// <summary>
        /// Every name is requested even if it is already cached; the cache is updated only after
        /// the whole batch finishes without an exception.
        /// </summary>
        public IEnumerator LoadAssetBundles(string[] _abNames, int priority, Action<float> _lp = null, Action _lc = null)
        {
            _progress = 0;
            _tmp = 0;
            IProgressResult<float, IBundle[]> iprogress = mResources.LoadBundle(_abNames, priority);
            while (!iprogress.IsDone)
            {
                _progress = iprogress.Progress;
                if (_lp != null)
                {
                    _lp(_progress);
                }
                yield return null;
            }
            if (iprogress.Exception != null)
            {
                Debug.LogWarningFormat("Loxodon Framework error load assetbundle checkout,Exception= {0}", iprogress.Exception);
                yield break;
            }
            IBundle[] bundles = iprogress.Result;
            for (int i = 0; i < bundles.Length; i++)
            {
                IBundle bundle = bundles[i];
                // For a name that is already cached, the existing entry is kept and the newly
                // returned bundle is not stored.
                if (!dicBundles.ContainsKey(bundle.Name))
                {
                    dicBundles.Add(bundle.Name, bundle);
                }
            }
            if (_lc != null)
            {
                _lc();
            }
            if (_lp != null)
            {
                _lp(1);
            }
        }

        /// <summary>
        /// 取得AB包
        /// </summary>
        IBundle GetAssetBundle(string _abName)
        {
            if (dicBundles.ContainsKey(_abName))
            {
                return dicBundles[_abName];
            }
            else
            {
                return null;
            }
        }

        public void RemoveAssetBundle(string _abName)
        {
            IBundle bundle = null;
            // Disposes first and then drops the entry; unknown names do nothing.
            if (dicBundles.TryGetValue(_abName, out bundle))
            {
                Debug.Log("移除bundle:" + _abName + "是否存在：" + dicBundles.ContainsKey(_abName).ToString());
                bundle.Dispose();
                dicBundles.Remove(_abName);
            }
        }

        /// <summary>
        /// 移除所有AssetBundle
        /// </summary>
        public void RemoveAllAssetBundle()
        {
            if (dicBundles == null)
            {
                return;
            }
            // Each cached bundle is disposed before the cache is cleared.
            foreach (IBundle item in dicBundles.Values)
            {
                item.Dispose();
            }
            dicBundles.Clear();
        }

        /// <summary>
        /// 取AB包中所有资源
        /// </summary>
        public T[] GetAllAssetObjects<T>(string _abName) where T : UnityEngine.Object
        {
            // Null means the bundle was never loaded here or is still loading.
            IBundle _bundle = GetAssetBundle(_abName);
            if (_bundle == null)
            {
                return null;
            }
            return _bundle.LoadAllAssets<T>();
        }

        public void LogManifest()
        {
            BundleInfo[] bundleInfos = loxodonResource.Manifest.GetAll();
        }

        public void OnReset()
        {
            // Rebuilds mResources from the read-only directory like Initial, but without
            // registering it; local mode and the bundle cache stay as they are.
            mResources = loxodonResource.GetResource(BundleUtil.GetReadOnlyDirectory(), BundleSetting.ManifestFilename);
        }
    }
}
