/*
 * Coroutine that loads a single-model anatomy scene from an asset bundle, step by step, each load
 * yielding until its result is ready. It reads the ModelAssetsInfo data and stops if none arrives,
 * builds the initial camera data with a distance adjusted to screen width and aspect, and creates
 * a root object that survives scene loads. Each listed model asset is instantiated under that root
 * with a UnityAnimationCtrl, and every MeshCollider in it is registered with the operation as a
 * SingleModelView. After Reset it loads the step table, publishes the registered views and calls
 * SetAnim.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;




namespace SELBETO.Anatomy
{
    /// <summary>
    ///
    /// </summary>
    public class AnimationSingleModelShower : AnimationModelShower
    {
        public AnimationSingleModelShower() : base()
        {
        }
        //------------------------------------------------------------------------
        /// <summary>
        /// 单个模型加载处理流程,模型整体加载完毕后，模型的状态是隐藏的
        /// </summary>
        /// <param name="_bundleId"></param>
        /// <returns></returns>
        public override IEnumerator LoadAsynAllAssets(string _bundleId)
        {
            string BundlePath = BundleInfo.BundlePath;



            #region 加载anatomyModelView数据文件
            ModelAssetsInfo modelAssetsInfo = null;

            // The completion callback stores the loaded object; if nothing is returned the
            // variable stays null and the coroutine ends on the next check.
            yield return resLoad.LoadAssetAsyn(BundlePath + "/AnatomyModelView",
                                               p => { },
                                                o => modelAssetsInfo = (ModelAssetsInfo)o);
            #endregion

            if (modelAssetsInfo == null) yield break;

            #region 初始化摄像机数据
            initCameraData = new CameraBasicData
            {
                InitAngle = modelAssetsInfo.InitAngle,
                InitDis = modelAssetsInfo.InitDis,
                Position = modelAssetsInfo.Position,
            };

            // The float cast keeps the width ratio from becoming integer zero. With width 2560 and
            // aspect 1.778 this adds 2560/2560*630/1.778 ≈ 354.4; with width 1920 it adds
            // 0.75*630/1.778 ≈ 265.8.
            initCameraData.InitDis += (float)Screen.width / 2560 * 630 / cameraController.CurrentCamera.aspect;
            AnatomyViewModel.CurrentCameraBasicData.Value = initCameraData;
            string strlog = "解剖摄像机初始化数据：" + initCameraData.InitDis;
            Debug.Log(strlog);
            #endregion
            Root = new GameObject("Anatomy_Model");
            // Keeps the root, and every model parented to it, alive across scene loads.
            GameObject.DontDestroyOnLoad(Root);


            float _globalStartTime = Time.realtimeSinceStartup;

            #region 加载预制资源
            /// 加载美术资源模型
            for (int i = 0; i < modelAssetsInfo.ModelAssets.Count; i++)
            {
                GameObject _obj = null;
                yield return resLoad.LoadAssetAsyn(BundlePath + "/" + modelAssetsInfo.ModelAssets[i].Id,
                                                 p => { },
                                                 o => _obj = (GameObject)o);
                GameObject _model = GameObject.Instantiate(_obj);
                UnityAnimationCtrl anim = _model.AddComponent<UnityAnimationCtrl>();
                //将加载的模型放置指定的空物体上
                _model.transform.parent = Root.transform;
                // Each model is placed at the root's origin.
                _model.transform.localPosition = Vector3.zero;
                MeshCollider[] meshCollider = _model.GetComponentsInChildren<MeshCollider>();
                for (int j = 0; j < meshCollider.Length; j++)
                {
                    // One view per MeshCollider, keyed by the name of the collider's GameObject.
                    SingleModelView _modelView = new SingleModelView(anatomyOperation, meshCollider[j].transform);

                    anatomyOperation.AddView(meshCollider[j].gameObject.name, _modelView);
                }
                // Waits a frame after each model so instantiation is spread over frames.
                yield return null;
            }
            // The measured time covers only the model-loading loop above.
            float _globalEndTime = Time.realtimeSinceStartup;
            string str = "加载解剖模型总资源(包括资源模型和动画) 耗时：" + (_globalEndTime - _globalStartTime) ;
            Debug.Log(str);
            #endregion
            //初始化
            Reset();

            /// 动画数据

            //地址 ../SELBETO/Anatomy/3017/AssetBundles/PC/3017_steptable.data";
            yield return DataManager.Instance.LoadAsynData<AnimationListInfo>(ModelPath + "/", "3017_steptable");
            // The table name used to load the data must match the name used to look it up.
            animListInfo = DataManager.Instance.GetTable<AnimationListInfo>("3017_steptable");

            // Published only after every model is registered, so the list holds all views.
            AnatomyViewModel.CurrentAnatomyModelViews.Value = anatomyOperation.allModelViews.ToList();

            SetAnim();
        }
    }
}
