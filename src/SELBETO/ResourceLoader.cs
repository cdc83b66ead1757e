/*
 * Serves assets from Unity's Resources folders and loads scenes through SceneManager, behind the
 * same interface that bundle-based loaders use. Asset paths are relative to a Resources folder and
 * leave out the extension. The bundle methods here only drive the progress and completion
 * callbacks, so callers written for bundles still run. Scene loading holds activation until the
 * load reaches 0.9, then activates the scene and waits a short delay before reporting completion.
 */
namespace SELBETO
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Ionic.Zip;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.SceneManagement;
    using System.Linq;
    using Object = UnityEngine.Object;

    public class ResourceLoader : ResourceLoaderBase<ResourceLoader>, IResLoad
    {
        public ResourceLoader() { }

        /// <summary>
        /// Loads every asset of type T under the given Resources folder path; the name is treated
        /// as a folder.
        /// </summary>
        public T[] GetAllAssetObjects<T>(string _abName) where T : UnityEngine.Object
        {
            return Resources.LoadAll<T>(_abName);
        }

        public override IEnumerator IEInitialize()
        {
            yield return null;
        }

        public override void Initial()
        {

        }

        public T LoadAsset<T>(string _assetNPath) where T : UnityEngine.Object
        {
            return Resources.Load<T>( _assetNPath );
        }

        public UnityEngine.Object LoadAsset(string _assetNPath)
        {
            return Resources.Load(_assetNPath);
        }

        /// <summary>
        /// Calls progress with 0, waits one frame, then calls completion. Both callbacks are
        /// optional.
        /// </summary>
        public IEnumerator LoadAssetBundle(string _abName , Action<float> _lp = null , Action _lc = null)
        {
            if ( _lp != null )
            {
                _lp( 0f );
            }
            yield return null;
            if ( _lc != null )
            {
                _lc( );
            }
        }

        public IEnumerator LoadAssetBundles(string[] _abNames , Action<float> _lp = null , Action _lc = null)
        {
            if ( _lp != null )
            {
                _lp( 0f );
            }
            yield return null;
            if ( _lc != null )
            {
                _lc( );
            }
        }

        public GameObject LoadGameObject(string _path)
        {
            // Returns a new instance of the prefab, or null when no GameObject exists at the path.
            GameObject _go = LoadAsset<GameObject>( _path );
            if ( _go == null )
            {
                return null;
            }
            return GameObject.Instantiate( _go );
        }

        public IEnumerator LoadSceneAsyn(string _sceneName , Action<float> _lp = null , Action _lc = null)
        {
            // Forwards with Single mode, which replaces the scenes already loaded.
            yield return LoadSceneAsyn( _sceneName, LoadSceneMode.Single , _lp , _lc );
        }

        public IEnumerator LoadSceneAsyn(string _sceneName , UnityEngine.SceneManagement.LoadSceneMode _lsm = LoadSceneMode.Single , Action<float> _lp = null , Action _lc = null)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync(_sceneName , _lsm );
            // With activation off, Unity holds progress at 0.9 and isDone stays false, so the loop
            // has to break at 0.9 itself.
            ao.allowSceneActivation = false;
            while ( !ao.isDone )
            {
                if ( _lp != null )
                {
                    _lp( ao.progress );
                }
                if ( ao.progress >= 0.9f )
                {
                    break;
                }
                yield return null;
            }
            if ( _lp != null )
            {
                _lp( 1f );
            }
            ao.allowSceneActivation = true;
            // Completion is reported only after 0.3 s of real time, which ignores time scale, and
            // four more frame ends.
            yield return new WaitForSecondsRealtime( 0.3f );
            yield return new WaitForEndOfFrame( );
            yield return new WaitForEndOfFrame( );
            yield return new WaitForEndOfFrame( );
            yield return new WaitForEndOfFrame( );
            if ( _lc != null )
            {
                _lc( );
            }
        }

        public void RemoveAllAssetBundle()
        {

        }

        public void RemoveAssetBundle(string _abName)
        {

        }

        public void SetLocalResource(bool _isLocalResource = true)
        {

        }

        public void UnloadScene(string _sceneName)
        {
            // Starts the unload and returns at once; the returned operation is not awaited.
            SceneManager.UnloadSceneAsync( _sceneName );
        }
    }
}
