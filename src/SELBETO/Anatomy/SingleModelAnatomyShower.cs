/*
 * Coroutine loader for a single anatomy model. It reads a JSON asset descriptor, sets the initial
 * camera data, then loads, instantiates and parents each listed model under a persistent Root.
 * Every MeshCollider becomes a SingleAnatomyModelView, registered with anatomyOperation under its
 * GameObject name. Each collider also gets an AnatomyModelController tied to the same operation.
 * Views are published to the view model only if any were registered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 单模型
    /// </summary>
    public class SingleModelAnatomyShower : AnatomyModelShower
    {
        public override IEnumerator LoadAsynAllAssets(string _bundleId)
        {
            ModelAssetsInfo modelAssetsInfo = null;
            string bundlePath = BundleInfo.BundlePath;
            yield return resLoad.LoadAssetAsyn(bundlePath + ".json", ((p) => { }),
                (o => { modelAssetsInfo = (ModelAssetsInfo) o; }));

            Debug.Log(bundlePath + ".json" + modelAssetsInfo);
            // A missing descriptor ends the coroutine before Root or the camera data are touched.
            if (modelAssetsInfo == null)
            {
                yield break;
            }

            initCameraData = new CameraBasicData()
            {
                InitAngle = modelAssetsInfo.InitAngle,
                InitDis = modelAssetsInfo.InitDis,
                Position = modelAssetsInfo.Position,
            };
            // The distance grows as the screen narrows: aspect 16:9 adds about 5.06, and aspect
            // 0.5 adds 18.
            initCameraData.InitDis += 9f/ cameraController.CurrentCamera.aspect;
            AnatomyViewModel.CurrentCameraBasicData.Value = initCameraData;
            Debug.Log(bundlePath + ".json");
            Root = new GameObject("Root");
            UnityEngine.Object.DontDestroyOnLoad(Root);
            float start = Time.realtimeSinceStartup;
            for (int i = 0; i < modelAssetsInfo.ModelAssets.Count; i++)
            {
                GameObject _obj = null;
                yield return resLoad.LoadAssetAsyn(
                    bundlePath + "/" + modelAssetsInfo.ModelAssets[i].Id, (p => {  }),
                    (o => { _obj = (GameObject) o; }));
                
                GameObject gameObject = UnityEngine.Object.Instantiate(_obj);
                // By default GetComponentsInChildren skips inactive children, so their colliders
                // get no view.
                Collider[] colliders = gameObject.GetComponentsInChildren<MeshCollider>();
                for (int j = 0; j < colliders.Length; j++)
                {
                    SingleAnatomyModelView view = new SingleAnatomyModelView(anatomyOperation, colliders[j].transform);
                    anatomyOperation.AddView(colliders[j].gameObject.name, view);
                    AnatomyModelController anatomyModelController = colliders[j].gameObject.AddComponent<AnatomyModelController>();
                    anatomyModelController.AnatomyOperation = anatomyOperation;
                }

                Transform tr = gameObject.transform;
                 tr.parent = Root.transform;

            }
            // The logged time spans only the load loop, since ResetCamera runs after end is taken.
            var end = Time.realtimeSinceStartup;
            ResetCamera();
            Debug.Log("SetCam 设置相机时间" + (end - start));
            if (anatomyOperation.allModelViews.Count > 0)
            {
                AnatomyViewModel.CurrentAnatomyModelViews.Value = anatomyOperation.allModelViews.ToList();
                AnatomyViewModel.EnableAnim.Value = true;
            }
        }
    }
}
