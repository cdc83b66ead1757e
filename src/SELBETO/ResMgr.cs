/*
 * Wraps an asset-bundle loader and an asset loader behind one resource manager, so callers use a
 * single entry point for configs, bundles, scenes, assets and data. OnCreate must run before any
 * other member because it builds both loaders, and the asset loader is handed the bundle loader so
 * that both work on the same bundle state. LoadManifest reads a bundle table already held by the
 * bundle loader and loads every bundle marked "Manifest". From each asset list inside those
 * bundles, it records short-name paths and registers each asset's bundle with the bundle loader.
 * Scene, asset and data requests are then passed straight to the matching loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO
{
    public class ResMgr : ResourceLoaderBase<ResMgr>, IResLoad
    {
        AssetBundleLoader abLoader;
        AssetLoader assetLoader;
        /// <summary>
        /// Maps a short asset name (the text after the last '/') to the full asset name. It is
        /// filled only by LoadManifest, and on a clash the first entry is kept.
        /// </summary>
        Dictionary<string, string> dicAssetPath = new Dictionary<string, string>();

        public override void OnCreate()
        {
            abLoader = new AssetBundleLoader();
            // Built after abLoader because it takes that instance, so both loaders see the same
            // bundles.
            assetLoader = new AssetLoader(abLoader);
        }

        public void SetLocalResource(bool _isLocalResource = true)
        {
            // Calling with no argument sets the flag to true.
            assetLoader.IsResourceLoad = _isLocalResource;
        }

        //加载配置
        public IEnumerator LoadConfig(string _file)
        {
            yield return abLoader.LoadConfig(_file, () =>
             {
                 Debug.Log("Load Config File Finish");
             });
        }

        //加载总包
        public IEnumerator LoadManifest(Action<float> _lp = null)
        {
            List<string> _list = new List<string>();

            // Reads the bundle table held by abLoader; if no entry has ABType "Manifest", the list
            // stays empty and the asset-list loop below does nothing.
            foreach (var item in abLoader.dicEncryptBundle)
            {
                if (item.Value.ABType == "Manifest")
                {
                    _list.Add(item.Key);
                }
            }

            Debug.Log("Load Manifest");

            // Progress is forwarded, but no completion callback is given; the asset lists are read
            // right after this yield instead.
            yield return abLoader.LoadAssetBundlesByWWW(_list.ToArray(), _lp, null);

            Debug.Log("Load Manifest Finish");

            //加载AssetList
            for (int i = 0; i < _list.Count; i++)
            {
                var _assetBundle = abLoader.GetAssetBundle(_list[i]);
                // The asset list is stored in each manifest bundle under the same name as the
                // bundle's key.
                var _assetInfos = _assetBundle.LoadAsset<AssetInfoList>(_list[i]);
                for (int j = 0; j < _assetInfos.AssetInfos.Count; j++)
                {
                    string _assetName = _assetInfos.AssetInfos[j].AssetName;
                    string _shortAssetName = "";

                    // For example, "UI/Panels/Login.prefab" becomes "Login.prefab"; a name with no
                    // '/' is kept whole.
                    if (_assetInfos.AssetInfos[j].AssetName.Contains("/"))
                    {
                        _shortAssetName = _assetName.Substring(_assetName.LastIndexOf("/") + 1);
                    }
                    else
                    {
                        _shortAssetName = _assetInfos.AssetInfos[j].AssetName;
                    }

                    if (!dicAssetPath.ContainsKey(_shortAssetName))
                    {
                        dicAssetPath.Add(_shortAssetName, _assetName);
                    }
                    else
                    {
                        // A duplicate short name is only logged, and the earlier mapping stays in
                        // place.
                        Debug.LogWarning("有重复资源:" + _shortAssetName);
                    }
                    // Runs for every entry, duplicates included, and always uses the full asset
                    // name, not the short one.
                    abLoader.AddAssetName(_assetInfos.AssetInfos[j].AssetName, _assetInfos.AssetInfos[j].BundleName);
                }
            }
            Debug.Log("Load AssetLibrary Finish");
            yield break;
        }

        //加载一个资源包
        public IEnumerator LoadAssetBundle(string _bdName, Action<float> _lp = null, Action _lc = null)
        {
            yield return abLoader.LoadAssetBundleByWWW(_bdName, _lp, _lc);
        }

        public IEnumerator LoadAssetBundles(string[] _list, Action<float> _lp = null, Action _lc = null)
        {
            yield return abLoader.LoadAssetBundlesByWWW(_list, _lp, _lc);
        }

        #region 场景加载

        //异步加载场景
        public IEnumerator LoadSceneAsyn(string _sceneName, Action<float> _lp = null, Action _lc = null)
        {
            // Same as the overload below, with LoadSceneMode.Single.
            yield return LoadSceneAsyn(_sceneName, UnityEngine.SceneManagement.LoadSceneMode.Single, _lp, _lc);
        }

        //异步加载场景
        public IEnumerator LoadSceneAsyn(string _sceneName, UnityEngine.SceneManagement.LoadSceneMode _lsm = UnityEngine.SceneManagement.LoadSceneMode.Single, Action<float> _lp = null, Action _lc = null)
        {
            if (!string.IsNullOrEmpty(_sceneName))
            {
                yield return assetLoader.LoadSceneAsyn(_sceneName, _lsm, _lp, _lc);
            }
            else
            {
                // On a null or empty name, nothing is loaded and _lc is not called.
                Debug.LogWarning(_sceneName + "\t加载场景失败!!!");
            }
        }

        public void UnloadScene(string _sceneName)
        {
            // A null or empty name is ignored without a warning.
            if (string.IsNullOrEmpty(_sceneName))
                return;
            assetLoader.UnloadScene(_sceneName);
        }
        #endregion

        #region 加载资源

        //加载gameobject
        public GameObject LoadGameObject(string _path)
        {
            return assetLoader.LoadGameObject(_path, false);
        }
        //根据路径获取资源
        public T LoadAsset<T>(string _assetName) where T : UnityEngine.Object
        {
            return assetLoader.LoadAsset<T>(_assetName);
        }

        public UnityEngine.Object LoadAsset(string _assetNPath)
        {
            // The non-generic form, typed as UnityEngine.Object.
            return assetLoader.LoadAsset<UnityEngine.Object>(_assetNPath);
        }

        public T[] GetAllAssetObjects<T>(string _abName) where T : UnityEngine.Object
        {
            return assetLoader.LoadAllAssets<T>(_abName);
        }

        public string[] GetAllAssetNames(string _abName)
        {
            return assetLoader.GetAllAssetNames(_abName);
        }

        private AssetBundle GetAssetBundle(string _abName)
        {
            return abLoader.GetAssetBundle(_abName);
        }

        public void RemoveAssetBundle(string _abName)
        {
            abLoader.RemoveAssetBundle(_abName);
        }

        public void RemoveAllAssetBundle()
        {
            abLoader.RemoveAllAssetBundle();
        }
        #endregion

        #region 加载数据

        public IEnumerator LoadData(string _path, Action<string> _action)
        {
            yield return abLoader.LoadData(_path, _action);
        }
        #endregion

        public override void Initial()
        {
        }

        //加载
        public override IEnumerator IEInitialize()
        {
            // Yields a single null and loads nothing.
            yield return null;
        }

        public IEnumerator LoadAssetAsyn(string _assetName, Action<float> _lp = null, Action<object> _lc = null)
        {
            yield break;
        }
    }
}
