using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SELBETO
{
    /// <summary>
    /// 资源加载接口, registered in SimpleContext (LoxodonResMgr, LoxodonResManager, ResMgr or
    /// ResourceLoader).
    /// </summary>
    public interface IResLoad
    {
        void Initial();

        /// <summary>
        /// 打开另一目录下的资源. Only LoxodonResManager keeps resources by folder; the other
        /// loaders read from one fixed place and have nothing to open.
        /// </summary>
        void LoadResource(string _Path)
        {
        }

        IEnumerator LoadSceneAsyn(string _sceneName, Action<float> _lp = null, Action _lc = null);

        IEnumerator LoadSceneAsyn(string _sceneName, LoadSceneMode _lsm, Action<float> _lp = null, Action _lc = null);

        void UnloadScene(string _sceneName);

        T LoadAsset<T>(string _assetPath) where T : UnityEngine.Object;

        GameObject LoadGameObject(string _path);

        /// <summary>
        /// 异步加载资源. A loader without its own asynchronous load takes the asset at once and
        /// reports it done: _lc gets the asset (null if not found), then _lp gets 1.
        /// </summary>
        IEnumerator LoadAssetAsyn(string _assetName, Action<float> _lp = null, Action<object> _lc = null)
        {
            UnityEngine.Object asset = LoadAsset<UnityEngine.Object>(_assetName);
            if (_lc != null)
            {
                _lc(asset);
            }
            if (_lp != null)
            {
                _lp(1);
            }
            yield break;
        }

        IEnumerator LoadAssetBundle(string _abName, Action<float> _lp = null, Action _lc = null);

        IEnumerator LoadAssetBundles(string[] _abNames, Action<float> _lp = null, Action _lc = null);

        void RemoveAssetBundle(string _abName);

        void RemoveAllAssetBundle();

        T[] GetAllAssetObjects<T>(string _abName) where T : UnityEngine.Object;
    }
}
