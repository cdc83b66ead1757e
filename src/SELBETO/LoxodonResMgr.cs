/*
 * Loads encrypted asset bundles through the Loxodon bundle framework and lets callers look up
 * scenes, assets and bundles by short IDs instead of full bundle paths. Initialization loads the
 * bundle manifest, builds a decrypting loader and a BundleResources instance, and registers it as
 * the IResources service in the application context. While doing so it fills dicAssetPath, which
 * maps each published asset's short ID to the path the loaders pass to mResources.
 * SetLocalResource switches between that bundle service and its InResources() view; in local mode
 * the loaders skip the lookup and use the caller's string directly. Bundles loaded explicitly are
 * kept in dicBundles until they are removed and disposed.
 */
#pragma warning disable 0618
#pragma warning disable CS4014
#pragma warning disable CS1998
using Loxodon.Framework.Asynchronous;
using Loxodon.Framework.Bundles;
using Loxodon.Framework.Examples.Bundle;
using Loxodon.Framework.Execution;
using Loxodon.Framework.Security.Cryptography;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Loxodon.Framework.Contexts;
namespace SELBETO
{
    public class LoxodonResMgr : ResourceLoaderBase<LoxodonResMgr>, IResLoad
    {
        private Loxodon.Framework.Contexts.ApplicationContext mContext;
        private Loxodon.Framework.Bundles.IResources mResources;

        /// <summary>
        /// Set only by SetLocalResource; decides whether the load methods translate IDs through
        /// dicAssetPath or use them unchanged.
        /// </summary>
        bool mIsLocalResource;
        private float _progress;
        private float _tmp;
        /// <summary>
        /// Short asset ID to lookup path, built once in CreateResources; the first asset to claim
        /// an ID keeps it.
        /// </summary>
        Dictionary<string, string> dicAssetPath = new Dictionary<string, string>();
        /// <summary>
        /// Bundles loaded through LoadAssetBundle or LoadAssetBundles, keyed by name; entries are
        /// disposed by the Remove methods.
        /// </summary>
        Dictionary<string, IBundle> dicBundles = new Dictionary<string, IBundle>();

        public ApplicationContext GetContext => mContext;
        public IResources Resources => mResources;

        /// <summary>
        /// These strings are ASCII-encoded into the IV and key bytes of the Rijndael decryptor in
        /// CreateResources.
        /// </summary>
        private string iv = "REPLACE_WITH_IV_";
        private string key = "REPLACE_WITH_KEY";

        public override void OnCreate()
        {
            base.OnCreate();
            dicBundles = new Dictionary<string, IBundle>();
        }

        /// <summary>
        /// Coroutine form of Initial: it waits for an async manifest load before CreateResources,
        /// which loads the manifest again synchronously and builds the instance that gets
        /// registered.
        /// </summary>
        public override IEnumerator IEInitialize()
        {
            mContext = Context.GetApplicationContext();
            // Any IResources already in the container is unregistered first, so the Register call
            // below can install the new instance.
            mContext.GetContainer().Unregister<IResources>();
            var manifestLoader = new BundleManifestLoader();
            var task = manifestLoader.LoadAsync(BundleUtil.GetReadOnlyDirectory() + BundleSetting.ManifestFilename);
            yield return task.WaitForDone();
            BundleManifest manifest = task.Result;
            manifest.ActiveVariants = new string[] { null, "zh-CN" };
            IResources resources = CreateResources();
            mContext.GetContainer().Register<IResources>(resources);
            // The registered instance is read back from the service container so that later calls
            // to SetLocalResource(false) restore this same object.
            mResources = mContext.GetService<IResources>();
        }

        public override void Initial()
        {
            mContext = Context.GetApplicationContext();
            mContext.GetContainer().Unregister<IResources>();
            IResources resources = CreateResources();
            mContext.GetContainer().Register<IResources>(resources);
            mResources = mContext.GetService<IResources>();
        }

        IResources CreateResources()
        {
            IResources resources = null;
            //加载清单
            var loader = new BundleManifestLoader();
            // The manifest is read synchronously from the read-only directory; on failure null is
            // returned and nothing is registered by this method.
            BundleManifest manifest = loader.Load(BundleUtil.GetReadOnlyDirectory() + BundleSetting.ManifestFilename);
            if (manifest == null)
            {
                Debug.LogError("无法找到清单文件。");
                return null;
            }
            // The null entry lets bundles with no variant be active alongside the zh-CN variant.
            manifest.ActiveVariants = new string[] { null, "zh-CN" };

            //建立寻址路径的解释器
            PathInfoParser parser = new AutoMappingPathInfoParser(manifest);

            // Bundle streams are decrypted with 128-bit Rijndael while being read from the
            // read-only directory.
            IStreamDecryptor streamDecryptor = new RijndaelCryptograph(128, Encoding.ASCII.GetBytes(key),
                Encoding.ASCII.GetBytes(iv));

            ILoaderBuilder loaderBuilder = new CustomBundleLoaderBuilder(new Uri(BundleUtil.GetReadOnlyDirectory()),
                false, streamDecryptor);

            //建立资源管理器
            IBundleManager manager = new BundleManager(manifest, loaderBuilder);

            //创建资源对象
            resources = new BundleResources(parser, manager);

            // The greedy pattern removes everything up to and including the last "AppAsset/", so
            // the stored value is relative to that folder.
            Regex regex = new Regex(".*AppAsset/");

            BundleInfo[] all = parser.BundleManifest.GetAll();
            for (int i = 0; i < all.Length; i++)
            {
                BundleInfo bundle = all[i];
                // Only published bundles add entries, so assets in unpublished bundles cannot be
                // found by ID.
                if (bundle.Published)
                {
                    string[] assets = bundle.Assets;
                    for (int j = 0; j < assets.Length; j++)
                    {
                        int idx = assets[j].IndexOf("Assets/PackAsset");
                        // path starts at "Assets/PackAsset", while tmpPath is the full asset
                        // string with its AppAsset prefix removed.
                        string path = assets[j].Substring(idx);
                        string tmpPath = regex.Replace(assets[j], "");

                        // Split at the first dot: e.g. "Assets/PackAsset/AppAsset/UI/Login.prefab"
                        // gives ex "prefab" and key "Assets/PackAsset/AppAsset/UI/Login".
                        int j0 = path.IndexOf(".");
                        string ex = path.Substring(j0 + 1);
                        string key = path.Substring(0, j0);
                        // Prefabs are keyed by file name alone, so the example above becomes
                        // "Login" with value "UI/Login.prefab"; other types keep the full
                        // extensionless path as key.
                        if (ex == "prefab")
                        {
                            int tmp = key.LastIndexOf("/");
                            key = key.Substring(tmp + 1);
                        }

                        // On a duplicate key the first entry stays and the later key is only
                        // logged.
                        if (!dicAssetPath.ContainsKey(key))
                        {
                            dicAssetPath.Add(key, tmpPath);
                        }
                        else
                        {
                            Debug.Log(key);
                        }
                    }
                }
            }

            return resources;
        }

        public void SetLocalResource(bool _isLocalResource = true)
        {
            // True swaps mResources for the InResources() view of the current instance; false goes
            // back to the service registered during initialization.
            if(_isLocalResource)
                mResources = mResources.InResources();
            else
                mResources = mContext.GetService<IResources>();
            mIsLocalResource = _isLocalResource;
        }

        public IEnumerator LoadSceneAsyn(string _sceneName, Action<float> _lp = null, Action _lc = null)
        {
            // Forwards to the overload below with LoadSceneMode.Single.
            yield return LoadSceneAsyn(_sceneName, LoadSceneMode.Single, _lp, _lc);
        }

        public IEnumerator LoadSceneAsyn(string _sceneID, LoadSceneMode _lsm = LoadSceneMode.Single, Action<float> _lp = null, Action _lc = null)
        {
            // An ID missing from dicAssetPath leaves path empty, and that empty path is still
            // handed to LoadSceneAsync.
            string path = mIsLocalResource ? _sceneID : "";
            // In local mode no lookup happens and the name given by the caller is passed to the
            // loader as is.
            if (!mIsLocalResource)
            {
                if (dicAssetPath.ContainsKey(_sceneID))
                {
                    path = dicAssetPath[_sceneID];
                }
                else
                {
                    Debug.Log("没有内容 : " + _sceneID);
                }
            }

            ISceneLoadingResult<Scene> task = mResources.LoadSceneAsync(path, _lsm);
            // Progress is reported once per frame while loading; completion is only signalled when
            // the load did not fail.
            while (!task.IsDone)
            {
                if(_lp != null)
                    _lp(task.Progress);
                yield return null;
            }

            if (task.Exception != null)
            {
                Debug.LogFormat("load scene {0} error:{1}", path, task.Exception);
            }
            else
            {
                // On success _lc runs first, then _lp gets a final 1.
                if(_lc != null)
                    _lc();
                if(_lp != null)
                    _lp(1);
            }
        }

        public void UnloadScene(string _sceneName)
        {
            AsyncOperation op = SceneManager.UnloadSceneAsync(_sceneName);
        }

        //负责调用Bundle或者本地资源
        public T LoadAsset<T>(string _assetPathID) where T : UnityEngine.Object
        {
            // Same lookup as the scene loader, but here an empty path makes the method return null
            // without calling mResources.
            string path = mIsLocalResource ? _assetPathID : "";
            if (!mIsLocalResource)
            {
                if (dicAssetPath.ContainsKey(_assetPathID))
                {
                    path = dicAssetPath[_assetPathID];
                }
                else
                {
                    Debug.LogWarning("没有内容" + _assetPathID);
                }
            }
            Debug.Log("是不是？" + path);

            // In local mode the ID given by the caller is used as the path.
            return string.IsNullOrEmpty(path) ? null : mResources.LoadAsset<T>(path);
        }
        //负责调用Bundle或者本地资源
        public UnityEngine.Object LoadAsset(string _assetPathID)
        {
            string path = mIsLocalResource ? _assetPathID : "";
            if (!mIsLocalResource)
            {
                if (dicAssetPath.ContainsKey(_assetPathID))
                {
                    path = dicAssetPath[_assetPathID];
                }
                else
                {
                    Debug.Log("没有内容" + _assetPathID);
                }
            }
            return string.IsNullOrEmpty(path) ? null : mResources.LoadAsset(path);
        }
        public GameObject LoadGameObject(string _path)
        {
            // Instantiates a copy of the loaded prefab; a null load returns null and nothing is
            // instantiated.
            GameObject source = this.LoadAsset<GameObject>(_path);
            if (source == null)
                return null;
            return GameObject.Instantiate(source);
        }

        public IEnumerator LoadAssetAsync<T>(string pathID, Action<float> _lp = null, Action<T> _lc = null) where T : UnityEngine.Object
        {
            // Unlike the synchronous loaders, an unknown ID does not stop the call, so
            // LoadAssetAsync receives an empty path.
            string path = mIsLocalResource ? pathID : "";
            if (!mIsLocalResource)
            {
                if (dicAssetPath.ContainsKey(pathID))
                {
                    path = dicAssetPath[pathID];
                }
                else
                {
                    Debug.Log("没有内容" + pathID);
                }
            }

            // The loaded object reaches the caller only through _lc; the coroutine itself just
            // waits for completion.
            T _result = null;
            IProgressResult<float, T> task = mResources.LoadAssetAsync<T>(path);
            task.Callbackable().OnProgressCallback((p) =>
            {
                if (_lp != null)
                    _lp(p);
            });
            task.Callbackable().OnCallback((r) =>
            {
                // A failed load, or an exception thrown inside _lc, is caught here and logged as
                // an error rather than passed on to the caller.
                try
                {
                    if (r.Exception != null)
                        throw r.Exception;
                    _result = r.Result;

                    if (_lc != null)
                        _lc(_result);

                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("{0}", e);
                }
            });
            // Keeps the coroutine running until the task completes, so yielding on it waits for
            // the load.
            while (!task.IsDone)
            {
                yield return null;
            }

        }
        public IEnumerator LoadAssetBundle(string _abName, Action<float> _lp = null, Action _lc = null)
		{
            // An already-tracked bundle returns at once after reporting completion.
            if (dicBundles.ContainsKey(_abName))
            {
                if (_lc != null)
                    _lc();
                if (_lp != null)
                    _lp(1);
                yield break;
            }

            // Bundles that are not yet tracked are requested through mResources by name.
            IProgressResult<float, IBundle> task = mResources.LoadBundle(_abName);
            while (!task.IsDone)
            {
                if (_lp != null)
                    _lp(task.Progress);
                yield return null;
            }

            // On failure no callback runs and nothing is stored, so a later call tries the load
            // again.
            if (task.Exception != null)
            {
                Debug.LogWarningFormat("加载资源 Bundle {0}", task.Exception);
                yield break;
            }
            if (_lc != null)
                _lc();
            if (_lp != null)
                _lp(1);

            // The bundle is tracked only after the callbacks run, so dicBundles does not yet hold
            // it while _lc executes.
            dicBundles.Add(_abName, task.Result);
        }

        public IEnumerator LoadAssetBundles(string[] _abNames, Action<float> _lp = null, Action _lc = null)
        {
            // Forwards with priority 0.
            yield return LoadAssetBundles(_abNames, 0, _lp, _lc);
        }

        public IEnumerator LoadAssetBundles(string[] _abNames, int priority, Action<float> _lp = null, Action _lc = null)
        {
            // _progress is an instance field, so concurrent batch loads on this object overwrite
            // each other's value.
            _progress = 0;
            _tmp = 0;
            IProgressResult<float, IBundle[]> task = mResources.LoadBundle(_abNames, priority);
            while (!task.IsDone)
            {
                _progress = task.Progress;
                if (_lp != null)
                    _lp(_progress);
                yield return null;
            }

            if (task.Exception != null)
            {
                Debug.LogWarningFormat("加载资源 Bundle {0}", task.Exception);
                yield break;
            }

            IBundle[] bundles = task.Result;
            // Result bundles are stored under their own Name; names already tracked are skipped
            // and the earlier instance stays.
            for (int i = 0; i < bundles.Length; i++)
            {
                IBundle bundle = bundles[i];
                if (!dicBundles.ContainsKey(bundle.Name))
                    dicBundles.Add(bundle.Name, bundle);
            }
            if (_lc != null)
                _lc();

            if (_lp != null)
                _lp(1);
        }

        IBundle GetAssetBundle(string _abName)
        {
            // Returns only bundles tracked in dicBundles; bundles loaded any other way give null.
            if (dicBundles.ContainsKey(_abName))
                return dicBundles[_abName];
            return null;
        }

        public void RemoveAssetBundle(string _abName)
        {
            IBundle bundle = null;
            // Disposes the bundle before removing it; an unknown name does nothing.
            if (dicBundles.TryGetValue(_abName, out bundle))
            {
                bundle.Dispose();
                dicBundles.Remove(_abName);
            }
        }
        public void RemoveAllAssetBundle()
        {
            if (dicBundles == null)
                return;
            // Every tracked bundle is disposed, then the dictionary is emptied so later loads
            // request them again.
            foreach (IBundle bundle in dicBundles.Values)
            {
                bundle.Dispose();
            }
            dicBundles.Clear();
        }

        public T[] GetAllAssetObjects<T>(string _abName) where T : UnityEngine.Object
        {
            // Needs the bundle already loaded through LoadAssetBundle(s); otherwise null is
            // returned instead of an empty array.
            IBundle bundle = GetAssetBundle(_abName);
            if (bundle == null)
                return null;
            return bundle.LoadAllAssets<T>();
        }
    }
}
