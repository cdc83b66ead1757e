/*
 * Default ISceneBase with empty lifecycle hooks, a progress callback and a back reference to the
 * controller that created it. UnloadScene reports progress 1.0, drops the callback and frees
 * memory, and LoadScene asks the controller to switch scenes. It is not a MonoBehaviour, so it
 * runs coroutines through the CoroutineManager singleton.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SELBETO
{
        public class SceneBase : ISceneBase
        {
                protected Action<float> mOnProgress;

                /// <summary>
                /// SceneController sets this when it creates the scene, and LoadScene needs it.
                /// </summary>
                public ISceneController SceneController { get; set; }


                public string SceneID;


                public Action<float> OnProgress
                {
                        get { return mOnProgress; }
                        set { mOnProgress = value; }
                }


                public virtual void Dispose()
                {
                        Debug.Log(ToString() + " dispose");
                        mOnProgress = null;
                }


                public virtual void OnUpdate()
                {
                }


                public virtual void InitScene()
                {
                }

                public virtual IEnumerator OpenScene()
                {
                        yield return null;
                }


                public virtual void UnloadScene()
                {
                        // Listeners get one final 1.0 before the callback is cleared.
                        if (mOnProgress != null)
                        {
                                mOnProgress(1.0f);
                        }

                        mOnProgress = null;
                        // Managed garbage is collected first, so objects it frees no longer hold
                        // assets when Resources.UnloadUnusedAssets runs.
                        GC.Collect();

                        var result = Resources.UnloadUnusedAssets();
                }


                public virtual void LoadScene(string _sceneID)
                {
                        SceneController.LoadScene(_sceneID);
                }


#pragma warning disable
                [Obsolete]
                protected void StartCoroutine(IEnumerator _enumerator)
                {
                        MonoSingleton<CoroutineManager>.Instance.StartCoroutine(_enumerator);
                }

                [Obsolete]
                protected void StopCoroutine(IEnumerator _enumerator)
                {
                        MonoSingleton<CoroutineManager>.Instance.StopCoroutine(_enumerator);
                }


                [Obsolete]
                protected void StopAllCoroutines()
                {
                        // Stops every coroutine on the shared CoroutineManager, not only the ones
                        // this scene started.
                        MonoSingleton<CoroutineManager>.Instance.StopAllCoroutines();
                }
        }
}
