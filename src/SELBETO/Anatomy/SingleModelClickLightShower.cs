/*
 * Loads a single model from a JSON descriptor and its listed assets, placing each instance under a
 * persistent Root. Each MeshCollider becomes an AnatomyModelView registered under its GameObject
 * name. If that GameObject also carries an AnatomyModelLight, the light is attached to the view.
 * No controller component is added. A null descriptor ends the coroutine, and views are published
 * only when some were registered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 单模型点击发光
    /// </summary>
    public class SingleModelClickLightShower : AnatomyModelShower
    {
        public override IEnumerator LoadAsynAllAssets(string _bundleId)
        {
            ModelAssetsInfo modelAssetsInfo = null;
            string bundlePath = BundleInfo.BundlePath;
            yield return resLoad.LoadAssetAsyn(bundlePath + ".json", ((p) => { }),
                (o => { modelAssetsInfo = (ModelAssetsInfo) o; }));

            Debug.Log(bundlePath + ".json" + modelAssetsInfo);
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
            // Adds 9 divided by the aspect to the initial distance, e.g. about 5.06 at 16:9.
            initCameraData.InitDis += 9f / cameraController.CurrentCamera.aspect;
            AnatomyViewModel.CurrentCameraBasicData.Value = initCameraData;
            Debug.Log(bundlePath + ".json");
            Root = new GameObject("Root");
            UnityEngine.Object.DontDestroyOnLoad(Root);
            float start = Time.realtimeSinceStartup;
            for (int i = 0; i < modelAssetsInfo.ModelAssets.Count; i++)
            {
                GameObject _obj = null;
                // Assets are loaded one at a time in descriptor order, and each load is awaited
                // before instantiation.
                yield return resLoad.LoadAssetAsyn(
                    bundlePath + "/" + modelAssetsInfo.ModelAssets[i].Id, (p => { }),
                    (o => { _obj = (GameObject) o; }));
                GameObject gameObject = UnityEngine.Object.Instantiate(_obj);
                Collider[] colliders = gameObject.GetComponentsInChildren<MeshCollider>();
                for (int j = 0; j < colliders.Length; j++)
                {
                    var view = new AnatomyModelView(anatomyOperation, colliders[j].transform);
                    // Only a light on the collider's own GameObject is found, not one on a parent
                    // or child.
                    var anatomyModelLight = colliders[j].gameObject.GetComponent<AnatomyModelLight>();
                    if (anatomyModelLight != null)
                    {
                        view.AddOtherLight(anatomyModelLight);
                    }
                    anatomyOperation.AddView(colliders[j].gameObject.name, view);
                }

                gameObject.transform.parent = Root.transform;
            }

            // end is taken before ResetCamera, so the logged time covers loading only.
            float end = Time.realtimeSinceStartup;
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
