/*
 * Receives requests to show a model or start AR, and switches the app between an AR scene and a VR
 * scene. On the first request the work is not run but stored in the static SenceFinish action, and
 * StartLoad or StartAR clears the first-start flag when that action is invoked; later requests
 * call SetScence directly. SetScence records the scene number that LoadModel reads to pick the run
 * mode, and it keeps only the toolbar that matches the scene, disposing the other. isLoading
 * blocks new loads until AnatomyManager calls back, and Dispose restores the first-start state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SELBETO.Anatomy;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TouchScript;

namespace SELBETO
{
    /// <summary>
    /// 移动接口调用Unity入口
    /// </summary>
    public class ReceiveMsg : MonoBehaviour, IReceiveMsg
    {
        /// <summary>
        /// Holds the deferred first-start work, either StartLoad or StartAR; Dispose sets it back
        /// to null.
        /// </summary>
        public static Action SenceFinish;
        /// <summary>
        /// When set, SetScence(0) calls it with a callback that puts the run mode back to AR.
        /// </summary>
        public static Action<Action> StartARAction;

        /// <summary>
        /// Stays true until the deferred action runs; while it is true, ShowModel and ShowAR only
        /// queue their work.
        /// </summary>
        private bool fistStart = true;
        private bool isARStart = false;
        private string curModelPath;
        private int senceNum;
        private ModelShowerBase modelShower;
        private AnatomyViewModel anatomyViewModel;
        /// <summary>
        /// False while AnatomyManager is loading and set back to true by the load callback, so
        /// LoadModel calls made during a load are skipped.
        /// </summary>
        private bool isLoading = true;

        SystemToolBar vrSystemToolbar;
        ARSystemToolBar arSystemToolbar;

        private List<string> modelList;
        public static float initSize = 0.0f;

        private void Awake()
        {
            fistStart = true;
            isLoading = true;
        }

        void Start()
        {
            // Reuses an existing AnatomyViewModel or registers a new one, then subscribes so that
            // quitting disposes the toolbars and each finished load updates the right-side UI.
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            if (anatomyViewModel == null)
                anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();

            anatomyViewModel.AppQuit += OnToolQuit;
            anatomyViewModel.LoadModelCompleted += ModelInfoUI;

            modelList = ARBookXML.GetModelList();
        }

        /// <summary>
        /// 查看模型
        /// </summary>
        /// <param name="modelPath"></param>
        public void ShowModel(string modelPath)
        {
            isARStart = false;
            anatomyViewModel.OpenEasyAR.Value = false;
            Debug.Log("开始加载模型:" + modelPath);
            // The path is stored because on first start StartLoad reads curModelPath later instead
            // of receiving it.
            curModelPath = modelPath;
            if(!fistStart)
            {
                SetScence(1);
                LoadModel(modelPath);     
            }
            else
            {
                // A second request before the action runs replaces it, so only the latest kind of
                // request runs, using the latest path.
                SenceFinish = StartLoad;
            }
        }

        /// <summary>
        /// 开始加载模型
        /// </summary>
        private void StartLoad()
        {
            Debug.Log("从启动Sence:");
            SetScence(1);
            // Skips the load if one is still in progress, but clears fistStart in either case.
            if(isLoading)
            {
                LoadModel(curModelPath);
            }

            fistStart = false;
        }

        /// <summary>
        /// 加载模型
        /// </summary>
        /// <param name="modelPath"></param>
        public void LoadModel(string modelPath)
        {
            // senceNum comes from the latest SetScence call: 0 selects AR mode and any other value
            // selects VR. ShowModel and StartLoad set it to 1 first, so their loads run in VR.
            if(senceNum==0){
                SimpleContext.Get<IVRARSetup>().SetVRAR(RUNMODEL.AR);
            }else{
                SimpleContext.Get<IVRARSetup>().SetVRAR(RUNMODEL.VR);
            }

            Debug.LogFormat("模型地址:{0}",modelPath);
            // The path must be an existing directory; otherwise nothing loads and isLoading keeps
            // its value.
            if (!Directory.Exists(modelPath))
            {
                Debug.LogWarningFormat("没有找到模型:{0}", modelPath);
                return;
            }
            if (isLoading)
            {
                // Cleared before Load starts and restored by the completion callback, so a second
                // call made before completion is ignored.
                isLoading = false;
                MonoSingleton<AnatomyManager>.Instance.Load(modelPath, () => { isLoading = true; });
            }
        }

        /// <summary>
        /// 设置模型加载时的大小
        /// </summary>
        /// <param name="size"></param>
        public void SetLoadSize(float size)
        {
            initSize = size;
        }

        /// <summary>
        /// 查看AR
        /// </summary>
        public void ShowAR()
        {
            // The AR camera flag is set even on first start, before the scene switch is deferred
            // to StartAR.
            anatomyViewModel.OpenEasyAR.Value = true;
            isARStart = true;
            if (fistStart)
            {
                SenceFinish = StartAR;
            }
            else
            {
                SetScence(0);
            }
        }

        /// <summary>
        /// 启动AR
        /// </summary>
        private void StartAR()
        {
            Debug.Log("从启动Sence:");
            SetScence(0);
            fistStart = false;
        }

        /// <summary>
        /// 设置场景:0:AR，1:VR
        /// </summary>
        /// <param name="ScenceNum"></param>
        private void SetScence(int ScenceNum)
        {
            senceNum = ScenceNum;
            if(ScenceNum == 0)
            {
                SetARScence();
                // Entering AR disposes the VR toolbar first, so only the AR toolbar remains.
                if (vrSystemToolbar !=null)
                {
                    vrSystemToolbar.Dispose();
                    vrSystemToolbar = null;
                }

                // The AR toolbar is built once and then reused. Its camera callback toggles
                // between live AR and viewing the loaded model in VR mode.
                if(arSystemToolbar == null)
                {
                    arSystemToolbar = new ARSystemToolBar();
                    arSystemToolbar.ARCameraAction = (m_isAr) =>
                    {
                        isARStart = m_isAr;
                        anatomyViewModel.OpenEasyAR.Value = m_isAr;
                        if (m_isAr)
                        {
                            // Turning AR on hides the managers, unloads the current model and
                            // frees unused assets before updating the button.
                            SetARScence();
                            SimpleContext.Get<IVRARSetup>().SetVRAR(RUNMODEL.AR);
                            MonoSingleton<AnatomyManager>.Instance.Unload();
                            var task = Resources.UnloadUnusedAssets();
                            arSystemToolbar.OnUpdateButtonState(true);
                        }
                        else
                        {
                            // Turning AR off restores VR mode and the managers, refreshes the
                            // right-side UI, and applies the stored camera data.
                            SimpleContext.Get<IVRARSetup>().SetVRAR(RUNMODEL.VR);
                            SetVRScence();
                            ModelInfoUI();
                            arSystemToolbar.OnUpdateButtonState(false);
                            ModelSetCamera();
                        }
                    };
                    arSystemToolbar.OnUpdateButtonState(true);
                }

                // StartARAction is static and may be null; when it is set, it receives a callback
                // that restores AR mode.
                if (StartARAction != null)
                {
                    StartARAction(() => {
                        SimpleContext.Get<IVRARSetup>().SetVRAR(RUNMODEL.AR);
                    });
                }
                
            }
            else
            {
                // Entering VR disposes the AR toolbar and creates the VR toolbar only if none
                // exists yet.
                if (arSystemToolbar != null)
                {
                    arSystemToolbar.Dispose();
                    arSystemToolbar = null;
                }

                if (vrSystemToolbar == null)
                    vrSystemToolbar = new SystemToolBar();
                SetVRScence();
            }
        }

        private void OnToolQuit()
        {
            // The VR toolbar takes precedence when it is present, and only that branch
            // unsubscribes LoadModelCompleted.
            IDisposable toolObj = null;
            if (vrSystemToolbar != null)
            {
                toolObj = vrSystemToolbar;
                ViewModelBinder.Get<AnatomyViewModel>().LoadModelCompleted -= ModelInfoUI;
            }
            else if (arSystemToolbar !=null)
            {
                toolObj = arSystemToolbar;
            }
                
            if(toolObj!=null)
            {
                // The scene is unloaded only when a toolbar existed. Both fields are then cleared,
                // so the next SetScence builds new toolbars.
                SceneController.Instance.UnLoadScene();
                toolObj.Dispose();
                toolObj = null;
                arSystemToolbar = null;
                vrSystemToolbar = null;
            }

            // OpenEasyAR is turned off even when no toolbar was open.
            anatomyViewModel.OpenEasyAR.Value = false;
            
        }

        private void SetVRScence()
        {
            //关闭可视化管理器
            ManagerCenter.Dispatch(ViewType.MANAGER, "Hide", "VisualAidManager");
            //开启可交互标签提示
            ManagerCenter.Dispatch(ViewType.MANAGER, "Show", "TipManager");
            //开启手柄交互
            ManagerCenter.Dispatch(ViewType.MANAGER, "Show", "ToolManager");
            //显示工具栏
            ManagerCenter.Dispatch(ViewType.MANAGER, "Show", "ToolBarManager");
        }

        private void SetARScence()
        {
            //关闭可视化管理器
            ManagerCenter.Dispatch(ViewType.MANAGER, "Hide", "VisualAidManager");
            //关闭手柄交互
            ManagerCenter.Dispatch(ViewType.MANAGER, "Hide", "ToolManager");
            //关闭工具栏
            ManagerCenter.Dispatch(ViewType.MANAGER, "Hide", "ToolBarManager");
            //关闭可交互标签提示
            ManagerCenter.Dispatch(ViewType.MANAGER, "Hide", "TipManager");
        }

        /// <summary>
        /// 加载模型后UI和摄像机设置
        /// </summary>
        private void ModelInfoUI()
        {
            // Runs after each completed load and when the AR toolbar turns AR off; if there is no
            // current model, the UI update is skipped.
            modelShower = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl;
            if (modelShower != null)
            {
                if (!isARStart && (modelShower.modelType == ModelType.Skeleton ||
                    modelShower.modelType == ModelType.Viscera || modelShower.modelType == ModelType.Muscle))
                {
                    //使用器官表现形式
                    anatomyViewModel.RightUIBtnActive(true);
                }
                else
                {
                    //全部采用目录的形式
                    anatomyViewModel.RightUIBtnActive(true);
                }


            }
        }

        private void ModelSetCamera()
        {
            //布局摄像机
            if (anatomyViewModel.OpenEasyAR.Value == false)
            {
                // Camera data is applied only outside AR, and only when the view model holds some.
                if (anatomyViewModel.CurrentCameraBasicData.Value != null)
                {
                    SimpleContext.Get<ICameraController>().SetCameraData(anatomyViewModel.CurrentCameraBasicData.Value);
                }
            }
        }

        public void Dispose()
        {
            // Returns to first-start behaviour, so the next ShowModel or ShowAR is queued again
            // instead of being run.
            SenceFinish = null;
            fistStart = true;
            isLoading = true;
        }

        public void OnDestroy()
        {
            // Matches the subscription made in Start, so a destroyed instance no longer handles
            // load events.
            ViewModelBinder.Get<AnatomyViewModel>().LoadModelCompleted -= ModelInfoUI;
        }
    }
}
