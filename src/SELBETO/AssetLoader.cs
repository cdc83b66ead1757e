/*
 * Loads scenes, single assets, prefabs and whole bundles either from Resources or from asset
 * bundles held by an AssetBundleLoader, depending on IsResourceLoad. In bundle mode each call
 * resolves the bundle through the loader and reads from it, and scene loading first loads the
 * scene's bundle if it is not yet present. Prefab instances loaded with caching are kept in a
 * dictionary keyed by path until Clear destroys them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SELBETO
{
    public class AssetLoader 
    {
        /// <summary>
        /// When false, which is the default, loads go through asset bundles. When true, Resources
        /// is used and the bundle loader is bypassed, except in GetAllAssetNames, which always
        /// reads bundles.
        /// </summary>
        public bool IsResourceLoad;
        AssetBundleLoader abLoader;
        #region 场景相关
        public AssetLoader( AssetBundleLoader _abLoader)
        {
            abLoader = _abLoader;
        }
        public IEnumerator LoadSceneAsyn(string _sceneName, Action<float> _lp = null, Action _lc = null)
        {
            yield return LoadSceneAsyn(_sceneName, LoadSceneMode.Single, _lp,_lc);
        }
        public IEnumerator LoadSceneAsyn(string _sceneName,LoadSceneMode _lsm, Action<float> _lp = null, Action _lc = null)
        {
            #region 加载AB包
            if (!IsResourceLoad)
            {
                string abName = abLoader.GetAssetBundleName(_sceneName);
                if (abLoader.GetAssetBundle(abName) == null)
                {
                    // The bundle load is yielded so the scene is only requested once its bundle is
                    // in memory, and it shares the progress callback with the scene load below.
                    yield return abLoader.LoadAssetBundleByWWW(abName, _lp);
                }
            }
            #endregion

            var asyn = SceneManager.LoadSceneAsync(_sceneName, _lsm);
            // While activation is held back, Unity stops reporting progress at 0.9 and isDone
            // stays false, so the loop below has to break on 0.9 instead of waiting for isDone.
            asyn.allowSceneActivation = false;
            while (!asyn.isDone)
            {
                if (_lp != null)
                {
                    _lp(asyn.progress);
                }

                #region 当进度大于等于90%时，Unity会卡住不动，必须先手动设备进度条
                //加载完成的进度并不为1，为0.9
                //让进度条比较平滑，
                //1.场景加载进度大于90%，让进度条涨完
                //2.允许场景跳转
                if (asyn.progress >= 0.9f)
                {
                     break; //当进度大于90%，直接退出进度，再回进度到100%
                } 
                #endregion
                yield return null;
            }

            // The callback receives the raw progress values up to 0.9 and then jumps to 1 here,
            // for example 0.3, 0.6, 0.9, 1.
            if (_lp != null) _lp(1);

            //允许场景跳转，正式跳转到下个场景了
            asyn.allowSceneActivation = true;
            yield return new WaitForSecondsRealtime(0.5f); //让slider看上去有个动画效果
            #region 占些时间，以便让图集卸载掉
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame(); 
            #endregion
            // The completion callback runs after the half-second wait and the four end-of-frame
            // waits, without checking that the activated scene has finished.
            if (_lc != null) _lc();
        }

        public void LoadScene(string _sceneName,LoadSceneMode _lsm) {
            SceneManager.LoadScene(_sceneName, _lsm);
        }
        /// <summary>
        /// 卸载场景
        /// </summary>
        /// <param name="_sceneName"></param>
        public void UnloadScene(string _sceneName)
        {
            var asy = SceneManager.UnloadSceneAsync(_sceneName);
        }
        #endregion

        Dictionary<string, GameObject> dicGameObject = new Dictionary<string, GameObject>();

        /// <summary>
        /// 清理缓存
        /// </summary>
        public void Clear()
        {
            // Destroys every cached instance before emptying the dictionary, so any references
            // callers kept to cached objects now point at destroyed objects.
            foreach (var item in dicGameObject)
            {
                UnityEngine.Object.Destroy(item.Value);
            }
            dicGameObject.Clear();
            Util.ClearMemory();
        }

        /// <summary>
        /// 通过Asset的名称获取Asset所在的AssetBundle
        /// </summary>
        /// <param name="_assetPath">Asset的路径</param>
        /// <returns></returns>
        public AssetBundle GetAssetBundleByAsset(string _assetPath)
        {
            return null;
        }
        public AssetBundle GetAssetBundleByName(string _abName)
        {
            return abLoader.GetAssetBundle(_abName);
        }
        /// <summary>
        /// 加载资源
        /// </summary>
        /// <typeparam name="T">资源类型</typeparam>
        /// <param name="_path">资源路径,例如 Login_Dragon/Textures/xxx</param>
        /// <returns>对象</returns>
        public T LoadAsset<T>(string _path) where T : UnityEngine.Object
        {
            if (!IsResourceLoad)
            {
                // The bundle is found using the full path, but the asset inside it is looked up by
                // the last path segment only.
                AssetBundle bundle = this.GetAssetBundleByName(abLoader.GetAssetBundleName(_path));

                if (bundle == null)
                {
                    Debug.LogWarning(_path + " 该资源不在 所加载的 AssetBundle 中");
                    return default(T);
                }

                // Takes the text after the last slash, so "Login_Dragon/Textures/xxx" gives "xxx".
                // A path with no slash makes LastIndexOf return -1, so the whole path is used.
                string name = _path.Substring(_path.LastIndexOf("/") + 1);
                return bundle.LoadAsset<T>(name);
            }

            return Resources.Load<T>(_path);
        }

        /// <summary>
        /// 加载预设 -- 项目中存在动态拼接UI情况，需要提供一个增加缓存的方法，ex:LobbyFriend 即好友模块
        /// </summary>
        /// <param name="_path">资源路径,例如 Login_Dragon/Textures/xxx</param>
        /// <param name="_isCache">是否缓存，外部拿到资源自行销毁</param>
        /// <returns></returns>
        public GameObject LoadGameObject(string _path, bool _isCache = false)
        {
            // A cache hit returns the stored instance itself, not a new copy, even when _isCache
            // is false on this call.
            if (dicGameObject.ContainsKey(_path))
            {
                return dicGameObject[_path];
            }

            var go = LoadAsset<GameObject>(_path);
            if (go == null)
            {
                return null;
            }

            var obj = UnityEngine.Object.Instantiate(go); 

            if (_isCache)
            {
                // Only cached instances are stored here, and uncached ones belong to the caller.
                // Add cannot meet a duplicate key because of the check at the top.
                dicGameObject.Add(_path, obj);
            }

            return obj;
        }

        /// <summary>
        /// 加载某个AB包内所有资源
        /// </summary>
        /// <typeparam name="T">资源类型</typeparam>
        /// <param name="_path">AB包路径</param>
        /// <returns>对象数组</returns>
        public T[] LoadAllAssets<T>(string _path) where T : UnityEngine.Object
        {
            if (!IsResourceLoad)
            {
                // Unlike LoadAsset, _path here is used directly as the bundle name, with no lookup
                // through GetAssetBundleName.
                AssetBundle bundle = this.GetAssetBundleByName(_path);

                if (bundle == null)
                {
                    Debug.LogWarning(_path + " 不在所加载的 AssetBundle 中");
                    return null;
                }

                return bundle.LoadAllAssets<T>();
            }

            return Resources.LoadAll<T>(_path);
        }

        public string[] GetAllAssetNames(string _path) {
            
            AssetBundle bundle = this.GetAssetBundleByName(_path);

            if (bundle == null) {
                Debug.LogWarning(_path + " 不在所加载的 AssetBundle 中");
                return null;
            }

            return bundle.GetAllAssetNames();
        }  
    }
}
