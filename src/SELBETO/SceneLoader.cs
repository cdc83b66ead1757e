/*
 * Loads a scene by name asynchronously with activation held back, reporting progress at each frame
 * end. At 0.9 it reports 1 and calls the completion callback, then turns activation on, so
 * completion fires before the scene is active. The asset bundle passed in is only stored and
 * exposed.
 */
namespace SELBETO
{
    using System;
    using System.Collections;
    using UnityEngine.SceneManagement;
    using UnityEngine;

    public class SceneLoader : IDisposable
    {
        private AssetBundle mAssetBundle;

        public SceneLoader(AssetBundle _ab)
        {
            mAssetBundle = _ab;
        }

        public AssetBundle AssetBundle
        {
            get
            {
                return mAssetBundle;
            }
        }

        public IEnumerator LoadScene(string _sceneName, SceneLoadProgress _slp, SceneLoadCompleted _slc)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync(_sceneName);
            ao.allowSceneActivation = false;
            while (!ao.isDone)
            {
                // Waits for the frame end before each check, so progress is first reported one
                // frame after the load starts.
                yield return new WaitForEndOfFrame();
                if (_slp != null)
                {
                    _slp(ao.progress);
                }
                if (ao.progress >= 0.9f)
                {
                    if (_slp != null)
                    {
                        _slp(1);
                    }
                    if (_slc != null)
                    {
                        _slc();
                    }
                    break;
                }
            }
            ao.allowSceneActivation = true;
        }

        public void Dispose()
        {

        }
    }
}
