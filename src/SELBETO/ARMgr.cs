/*
 * Manages the EasyAR setup: an image renderer on the main camera, the session and image tracker
 * from a prefab, and one image target for each card in ARBookXML.ARCardInfoList. ARinit has to run
 * first to pick the camera. ARStart then builds or reopens the session and rebuilds the targets
 * only when the common path differs from the last one used. ARStop closes the camera and removes
 * the renderer but keeps the setup object, so a later ARStart reopens the same session; Quit also
 * destroys the targets.
 */
using System.Collections.Generic;
using easyar;
using UnityEngine;

namespace SELBETO
{
    public class ARMgr : IARSetup
    {
        private Camera curMainCam;
        private CameraImageRenderer cameraIRenderer;
        private GameObject EasyAR_Setup;
        private EasyARSession arSession;
        private EasyImageTrackerBehaviour imageTracker;

        private List<EasyImageTargetController> easyImageCrlList = new List<EasyImageTargetController>();

        /// <summary>
        /// The path the current targets were built for; ARStop and Quit clear it so the next
        /// ARStart rebuilds the targets.
        /// </summary>
        private string lastCommonPath;

        /// <summary>
        /// Holds only the target created most recently.
        /// </summary>
        private EasyImageTargetController targetImag;

        public void ARinit()
        {
            curMainCam = CameraManage.Instance.CurrentCamera;
            if (curMainCam == null)
            {
                // Falls back to Camera.main when CameraManage has no current camera.
                curMainCam = Camera.main;
            }
        }

        public void ARStart()
        {
            Debug.Log("开始加载AR");
            InitCamera();
            InitEasyAR();
            string nowpath = SimpleContext.Get<ISendMsgMobile>().GetCommonPath();
            if (lastCommonPath != nowpath)
            {
                Debug.Log("重新刷新AR模型");
                // The cards come from the most recent ARBookXML.GetModelList call.
                List<ARCardInfo> aRCardInfoList = ARBookXML.ARCardInfoList;
                if (aRCardInfoList.Count > 0)
                {
                    // Old targets are destroyed only when there are cards to replace them.
                    ClearTarget();
                }
                for (int i = 0; i < aRCardInfoList.Count; i++)
                {
                    InitImageTargets(aRCardInfoList[i].modelPath, aRCardInfoList[i]);
                }
                lastCommonPath = nowpath;
            }
            ViewModelBinder.Get<ARViewModel>().IsARLoading.Value = true;
        }

        public void ARStop()
        {
            // The renderer acts as the running flag: when it is null, AR is already stopped and
            // nothing happens.
            if (cameraIRenderer != null)
            {
                imageTracker.StopTracker();
                arSession.CloseCamera();
                arSession.CameraBackgroundRenderer = null;
                // Only the component is destroyed; InitCamera finds or adds a renderer again on
                // the next ARStart.
                GameObject.Destroy(cameraIRenderer);
                cameraIRenderer = null;

                ViewModelBinder.Get<ARViewModel>().ARTrackered.Value = false;
                lastCommonPath = null;
            }

        }

        /// <summary>
        /// The index argument is not used; every call asks the session to switch camera.
        /// </summary>
        public void SetARCamera(int index)
        {
            if (arSession == null)
            {
                return;
            }
            arSession.SwitchCamera();
        }

        public void SetARCameraBackGround(bool open)
        {
            if (arSession == null)
            {
                return;
            }
            if (open)
            {
                arSession.CameraBackgroundRenderer = cameraIRenderer;
            }
            else
            {
                arSession.CameraBackgroundRenderer = null;
            }
        }


        public void SetARTracker(bool tracker)
        {
            if (imageTracker == null)
            {
                return;
            }
            // Tracked state is set to false whether tracking is being started or stopped.
            ViewModelBinder.Get<ARViewModel>().ARTrackered.Value = false;
            if (tracker)
            {
                imageTracker.StartTracker();
            }
            else
            {
                imageTracker.StopTracker();
            }
        }

        /// <summary>
        /// 初始化摄像机
        /// </summary>
        private void InitCamera()
        {
            if (cameraIRenderer == null)
            {
                // A renderer already on the camera is reused; a new one is added only when none is
                // found.
                cameraIRenderer = curMainCam.GetComponent<CameraImageRenderer>();
            }
            if (cameraIRenderer == null)
            {
                cameraIRenderer = curMainCam.gameObject.AddComponent<CameraImageRenderer>();
            }
        }

        /// <summary>
        /// 初始化EasyAR
        /// </summary>
        private void InitEasyAR()
        {
            // The first call instantiates the setup prefab, connects the tracker and renderer to
            // the session, and keeps it across scene loads. Later calls reopen the camera and
            // restart the tracker, which ARStop had stopped.
            if (EasyAR_Setup == null)
            {
                GameObject part = MonoSingleton<ResManager>.Instance.LoadResource<GameObject>("ARPrefabs/EasyAR_Setup", true);
                part = GameObject.Instantiate(part);
                EasyAR_Setup = part;
                arSession = EasyAR_Setup.transform.FindChildByName<EasyARSession>("EasyARSession");
                imageTracker = EasyAR_Setup.transform.FindChildByName<EasyImageTrackerBehaviour>("ImageTrackerBehaviour");

                arSession.ImgTracker = imageTracker;

                arSession.CameraBackgroundRenderer = cameraIRenderer;

                imageTracker.CenterTarget = EasyImageTrackerBehaviour.CenterMode.FIRST_TARGET;
                imageTracker.TargetCamera = curMainCam;
                GameObject.DontDestroyOnLoad(part);
            }
            else
            {
                arSession.StartOpenCamera(true);
                imageTracker.StartTracker();
                arSession.CameraBackgroundRenderer = cameraIRenderer;
            }

        }

        /// <summary>
        /// 加载image显示模式
        /// </summary>
        public void InitImageTargets(string path = null, ARCardInfo aRCardInfo = null)
        {
            if (path != null)
            {
                //加载模型位置信息等选项
                ARCardInfo arCardInfo = aRCardInfo;
                // Info.json gives the model's scale, position and rotation; without it the target
                // keeps the prefab's values and a warning is logged.
                string contentStr = FileUtil.ReadFileNoCompress(path + "/Info.json");
                if (contentStr != null)
                {
                    ARCardInfo info = JsonUtility.FromJson<ARCardInfo>(contentStr);
                    arCardInfo.transform = info.transform;
                }
                else
                {
                    Debug.LogWarningFormat("当前路径{0}存在模型漏贴图资源缺失", path);
                }
                //根据卡片的名字生成物体
                GameObject targetImagObj = MonoSingleton<ResManager>.Instance.LoadResource<GameObject>("ARPrefabs/ImageTargetPrefab", true);
                targetImagObj = GameObject.Instantiate(targetImagObj);
                targetImag = targetImagObj.GetComponent<EasyImageTargetController>();
                targetImag.TargetName = arCardInfo.imageName;
                targetImag.TargetPath = arCardInfo.imagePath;
                targetImag.modelCN = arCardInfo.modelName;
                targetImag.modelPath = arCardInfo.modelPath;
                GameObject.DontDestroyOnLoad(targetImagObj);

                // A child named after the image marks where the model sits relative to its target.
                GameObject modelPointObj = new GameObject(arCardInfo.imageName);
                modelPointObj.transform.SetParent(targetImagObj.transform);

                if (contentStr != null)
                {
                    targetImag.modleSize = arCardInfo.transform.scale;

                    Vector3 localPos = new Vector3(arCardInfo.transform.localPosition.x, arCardInfo.transform.localPosition.y, arCardInfo.transform.localPosition.z);
                    targetImag.OffPosition = localPos;
                    Vector3 localeulerAngles = new Vector3(arCardInfo.transform.localEulerAngles.x, arCardInfo.transform.localEulerAngles.y, arCardInfo.transform.localEulerAngles.z);
                    targetImag.OffEulerAngle = localeulerAngles;

                    modelPointObj.transform.localPosition = localPos;
                    modelPointObj.transform.localEulerAngles = localeulerAngles;
                }

                // TargetPath is a full path built from bookPath, so the type is Absolute.
                targetImag.Type = PathType.Absolute;

                targetImag.ImageTracker = imageTracker;

                // ARBookXML always sets imageType to 1, so every card gets the target type whose
                // value is 1.
                targetImag.targetType = (EasyImageTargetController.TargetType)arCardInfo.imageType;
                easyImageCrlList.Add(targetImag);
            }
        }

        public void Quit()
        {
            ARStop();
            ClearTarget();
            lastCommonPath = null;
        }

        /// <summary>
        /// 清理图卡
        /// </summary>
        private void ClearTarget()
        {
            for (int i = 0; i < easyImageCrlList.Count; i++)
            {
                if (easyImageCrlList[i] != null)
                {
                    // The component is destroyed first and then its GameObject; Unity's null check
                    // skips targets that were already destroyed elsewhere.
                    GameObject.Destroy(easyImageCrlList[i]);
                    GameObject.Destroy(easyImageCrlList[i].gameObject);
                }
            }
            easyImageCrlList.Clear();
            targetImag = null;
        }
    }
}
