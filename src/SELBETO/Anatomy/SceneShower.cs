/*
 * Shows a model that is a whole Unity scene. LoadAsynAllAssets loads the scene named by the
 * bundle's ModelIdentifier and wraps each active MeshCollider as a HotpointModelView. It then
 * records the starting camera pose and publishes the views to the shared AnatomyViewModel. Freeze
 * and Unload unload the scene and switch to TAB_SCENE. UnFreeze reloads the scene, and
 * OnSceneReloaded rebuilds the views once that load finishes. Selection events are routed through
 * ClickObject from construction until Dispose.
 */
namespace SELBETO.Anatomy
{
    using SELBETO.Common;
    using Loxodon.Framework.ViewModels;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine.SceneManagement;
    using UnityEngine;
    using Loxodon.Framework.Contexts;

    /// <summary>
    /// Describe:场景资源加载器
    ///(可以理解为此模型是一个整个scene)
    /// </summary>
    public class SceneShower : ModelShowerBase
    {
        /// <summary>
        /// Set in LoadAsynAllAssets, and read by Freeze, UnFreeze and Unload, so these need a load
        /// first.
        /// </summary>
        private string sceneName;
        /// <summary>
        /// 初始相机数据
        /// </summary>
        protected CameraBasicData initCameraData;

        #region 模型交互操作
        /// <summary>
        /// 相机控制
        /// </summary>
        protected ICameraController cameraController;

        /// <summary>
        /// VM视图
        /// </summary>
        protected AnatomyViewModel AnatomyViewModel;
        #endregion

        /// <summary>
        /// 资源场景加载协程
        /// </summary>
        IEnumerator LoadScene;

        /// <summary>
        /// The first load appends to this list, and OnSceneReloaded replaces it with a new list.
        /// </summary>
        List<IModelView> modelViews = new List<IModelView>();

        public SceneShower() : base()
        {
            cameraController = SimpleContext.Get<ICameraController>();
            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            // The view model keeps a reference to this instance through the handler until Dispose
            // removes it.
            AnatomyViewModel.SelectModelEvent += ClickObject;
        }

        public string GetSceneName
        {
            get
            {
                return sceneName;
            }
        }


        public override void Dispose()
        {
            base.Dispose();
            // base.Dispose dispatches to the Unload override below, so the scene is already
            // unloaded and TAB_SCENE requested once before this line. That override does not call
            // the base Unload, so the base version's loader release and root destruction do not
            // run here.
            SceneManager.LoadScene(StaticConstantManager.TAB_SCENE);
            AnatomyViewModel.CurrentModelViews.Clear();
            AnatomyViewModel.SelectModelEvent -= ClickObject;
            SceneManager.sceneLoaded -= OnSceneReloaded;
        }

        public override void Freeze()
        {
            resLoad.UnloadScene(sceneName);
            SceneManager.LoadScene(StaticConstantManager.TAB_SCENE);
        }

        public override IEnumerator LoadAsynAllAssets(string _bundleId)
        {
            string bundleName = BundleInfo.BundlePath;
            sceneName = BundleInfo.ModelIdentifier;

            // The collider search waits for this coroutine to finish. FindObjectsOfType returns
            // active objects from every loaded scene, not only this one.
            LoadScene = resLoad.LoadSceneAsyn(sceneName);
            yield return LoadScene;

            MeshCollider[] meshColliders = GameObject.FindObjectsOfType<MeshCollider>();
            for (int i = 0; i < meshColliders.Length; i++)
            {
                HotpointModelView hotpointModelView = new HotpointModelView(meshColliders[i].name, meshColliders[i].transform);
                modelViews.Add(hotpointModelView);
            }

            // This may be null when no matching camera exists; ResetCamera then falls back to a
            // message dispatch.
            this.initCameraData = GetTargetCameraData();
            Debug.Log("<color=red> 获取相机信息：</color>" + initCameraData);
            ResetCamera();
            AnatomyViewModel.CurrentModelViews.Value = modelViews;
            // Animation is enabled on first load, and UnFreeze sets it back to false.
            AnatomyViewModel.EnableAnim.Value = true;
        }

        public override void ResetCamera()
        {
            if (initCameraData == null)
            {
                // With no recorded pose, a camera-info request is dispatched carrying Root; this
                // class's loading never assigns Root itself.
                ManagerCenter.Dispatch(MessageTypes.MSG_CAMERA_INFO, "GetCameraBasicData", new MessageData<object, object>(Messages.MSG_CAMERA_INFO_CAMERA_DATA, this.Root));
            }
            else
            {
                cameraController.SetCameraData(initCameraData);
            }
        }

        /// <summary>
        /// 解冻模型
        /// </summary>
        public override void UnFreeze()
        {
            // Removing before adding keeps at most one subscription even after repeated UnFreeze
            // calls.
            SceneManager.sceneLoaded -= OnSceneReloaded;
            SceneManager.sceneLoaded += OnSceneReloaded;
            // SceneManager.LoadScene finishes in a later frame, so the camera reset below runs
            // before the scene is present; the views are rebuilt afterwards in OnSceneReloaded.
            SceneManager.LoadScene(sceneName);
            this.ResetCamera();
            this.AnatomyViewModel.EnableAnim.Value = false;//重置动画
        }

        private void OnSceneReloaded(Scene scene, LoadSceneMode mode)
        {
            // The handler unsubscribes itself so it reacts to just one load. The new list is
            // assigned to the view model as a fresh object.
            SceneManager.sceneLoaded -= OnSceneReloaded;
            modelViews = new List<IModelView>();
            MeshCollider[] meshColliders = GameObject.FindObjectsOfType<MeshCollider>();
            for (int i = 0; i < meshColliders.Length; i++)
            {
                modelViews.Add(new HotpointModelView(meshColliders[i].name, meshColliders[i].transform));
            }
            AnatomyViewModel.CurrentModelViews.Value = modelViews;
        }

        public override void Unload()
        {
            this.resLoad.UnloadScene(this.sceneName);
            // Single-mode loading of TAB_SCENE replaces the model scene.
            SceneManager.LoadScene(StaticConstantManager.TAB_SCENE);
            this.AnatomyViewModel.CurrentModelViews.Clear();
        }

        /// <summary>
        /// 获取场景中主相机的初始数据
        /// </summary>
        /// <returns></returns>
        private CameraBasicData GetTargetCameraData()
        {
            // The first object tagged "CameraController" that is named exactly "Main Camera" is
            // used, and null is returned when there is none.
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("CameraController");
            GameObject go = null;
            for (int i = 0; i < gameObjects.Length; i++)
            {
                if (gameObjects[i].name == "Main Camera")
                {
                    go = gameObjects[i];
                    break;
                }
            }

            CameraBasicData cameraBasicData = new CameraBasicData();
            if (go == null)
            {
                return null;//如果是空直接返回把
            }
            // Childless camera case: the camera orbits its parent, which must exist. InitDis is
            // the distance from camera to parent, pitch comes from the camera's local X and yaw
            // from the parent's local Y, and InitAngle is stored as (yaw, pitch, 0).
            if (go.transform.childCount <= 0)
            {

                if (go.GetComponent<Camera>())
                {
                    Transform trans = go.transform;
                    float _initDis = Vector3.Distance(trans.parent.position, go.transform.position);
                    float _initAngleX = go.transform.localEulerAngles.x;
                    float _initAngleY = trans.parent.localEulerAngles.y;
                    cameraBasicData.InitDis = _initDis;
                    cameraBasicData.InitAngle = new Vector3(_initAngleY, _initAngleX, 0);
                    cameraBasicData.Position = trans.parent.position;
                    return cameraBasicData;
                }

            }
            // Otherwise the first child is the camera and this object is the pivot.
            Transform gameObject = go.transform.GetChild(0);
            // Example: pivot at (0,1,0) and child at (0,1,-5) give InitDis 5. Both angles come
            // from the child's local rotation, and Position is the pivot.
            float initDis = Vector3.Distance(gameObject.position, go.transform.position);
            float initAngleX = gameObject.localEulerAngles.x;
            float initAngleY = gameObject.localEulerAngles.y;

            cameraBasicData.InitDis = initDis;
            cameraBasicData.InitAngle = new Vector3(initAngleY, initAngleX, 0);
            cameraBasicData.Position = go.transform.position;
            Debug.Log (cameraBasicData);
            return cameraBasicData;
        }


        protected virtual void ClickObject(GameObject _obj)
        {
            // Null means deselect and clears both ModelInfo and the selection. A non-null object
            // only sets the selection and leaves ModelInfo unchanged. The view model's ClickObject
            // delegate is forwarded in both cases when it is set.
            if (_obj == null)
            {
                AnatomyViewModel.ModelInfo.Value = null;
                AnatomyViewModel.currentSelectObject.Value = null;
                if (AnatomyViewModel.ClickObject != null)
                    AnatomyViewModel.ClickObject(null);
            }
            else
            {
                AnatomyViewModel.currentSelectObject.Value = _obj;
                if (AnatomyViewModel.ClickObject != null)
                    AnatomyViewModel.ClickObject(_obj);
            }
        }
    }

}
