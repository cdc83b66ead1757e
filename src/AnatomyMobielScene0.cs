/*
 * Sets up and runs the mobile anatomy scene, including an AR model mode and the information shown
 * when a model part is tapped. The constructor lists the asset bundles and registers the marker,
 * model loader, UI, image and VR/AR services in SimpleContext. InitScene hooks object clicks and
 * installs the AR start callback, and OpenScene loads the bundles before initializing
 * AnatomyManager and opening the UI. A click goes through LoadSelectData, which looks up the
 * object's name in the current model's lists and either sends hot point ids to the tree menu or
 * writes a ModelInfomation into the view model.
 */
using SELBETO;
using SELBETO.Anatomy;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CustomSceneClass("AnatomyMobielScene0", typeof(AnatomyMobielScene0))]
public class AnatomyMobielScene0 : AnatomyScene
{
    IMarkPointCtrl markPointCtrl;
    ARModelLoader modelLoader;
    ARBookMenuControl arBookCtrl;
    ModelRealtaionInfoList modelRealtaionInfoList;
    ModelExtensionInfoList modelExtensionInfoList;
    ModelHotPointList modelHotPointList;
    IMenuListMsg unityMsgCtrl;
    /// <summary>
    /// Ids of selected hot points. The list is emptied on each hot point click unless multi-select
    /// is active, and is always sent as a whole to the tree menu.
    /// </summary>
    List<string> hotIdList = new List<string>();
    /// <summary>
    /// Last object passed to the one-argument LoadSelectData. It is used to ignore repeated clicks
    /// on the same object, and it is cleared after AR opens and on unload.
    /// </summary>
    GameObject lastObj;

    public AnatomyMobielScene0()
    {
        assetBundles = new string[] { ABInfo.ASSET_UI, ABInfo.ASSET_PREEFAB, ABInfo.ASSET_AUDIOS, ABInfo.ASSET_RESUME };
        // The as cast registers null for IMenuListMsg unless the ISendMsgMobile already in
        // SimpleContext is a UnityMobileMsgControll, so that sender must be registered before this
        // scene is constructed.
        SimpleContext.Regist<IMenuListMsg>(SimpleContext.Get<ISendMsgMobile>() as UnityMobileMsgControll);
        markPointCtrl = new AnatomyMarkPointCtrl();
        SimpleContext.Regist<IMarkPointCtrl>(markPointCtrl);
        modelLoader = new ARModelLoader();
        SimpleContext.Regist<IModelLoader>(modelLoader);
        SimpleContext.Regist<AnatomyUIController>(new AnatomyUIController());
        SimpleContext.Regist<ImageManagerController>(new ImageManagerController(ABInfo.ASSET_TEXTURE, ABInfo.ASSET_RESUME));
        SimpleContext.Regist<IVRARSetup>(new VRARMgr());

    }

    public override void InitScene()
    {
        anatomyViewModel.ClickObject += LoadSelectData;
        CameraControlManager.Instance.OnInit();
        ManagerCenter.Dispatch(AreaCode.CAMERA, CameraView.ACTIVECAM, CameraTypeKey.CameraTypeBase);

        arBookCtrl = new ARBookMenuControl();
        arBookCtrl.MaxSize = ReceiveMsg.initSize;
        // Both locals are captured by the two closures below. StartARAction writes them and
        // finishAction reads them, so the start time and the deferred action carry over from one
        // callback to the other.
        System.Action openARAction = null;
        float time = 0;
        arBookCtrl.finishAction = (bool p) =>
        {
            if (p)
            {
                UnityEngine.Debug.Log("AR加载完成耗时" + (Time.time - time));
                if (openARAction != null)
                {
                    openARAction();
                }
                ManagerCenter.Dispatch(MsgDefines.SHOW, MessageData.OPEN_AR, "ARMODEL");
                // Clearing lastObj means the next click on the previously selected object loads
                // its info again instead of being ignored as a repeat.
                lastObj = null;
            }
            else
            {
                // A false result restarts the load coroutine, so loading is retried until it
                // reports success.
                StartCoroutine(arBookCtrl.ARModelLoad());
            }
        };
        // When the AR controller accepts the start, the caller's action waits until loading
        // finishes. Otherwise the action runs at once and no AR load starts.
        ReceiveMsg.StartARAction = (Action action) =>
        {
            if(arBookCtrl.StartARAction())
            {
                time = Time.time;
                openARAction = action;
                ManagerCenter.Dispatch(MsgDefines.SHOW, MessageData.OPEN_STARTMASK, "ARMODEL");
                StartCoroutine(arBookCtrl.ARModelLoad());
            }
            else
            {
                action();
            }
        };
    }

    public override IEnumerator OpenScene()
    {
        ActiveProgressBar(true);
        yield return LoadBundles(assetBundles);
        ManagerCenter.Dispatch(MsgDefines.UPDATEPROGRESS, 1, "LoadModel");
        ManagerCenter.Dispatch(MsgDefines.UPLOADMODELDATA, 1, true);
        ActiveProgressBar(false);
        MonoSingleton<AnatomyManager>.Instance.OnInitialized();
        showUI();
        // Invoked last, so listeners see the bundles loaded, AnatomyManager initialized and the UI
        // opened.
        if (ReceiveMsg.SenceFinish != null)
        {
            ReceiveMsg.SenceFinish();
        }
    }

    void showUI()
    {
        ManagerCenter.Dispatch(MsgDefines.ShowOrHideMask, (int)MessageData.UIMaskEntry.Show, SceneCommand.WindowAnatomySearch);

        ManagerCenter.Dispatch(MsgDefines.BACKUI, MessageData.OPEN_HOME, "MiddleLevel");
        ManagerCenter.Dispatch(MsgDefines.ANATOMY, 1, AnatomyMsg.ShowAnatomyPartList);
    }

    void ShowAnatomyToolBar()
    {
        UnityEngine.Debug.Log("显示解剖工具条");
    }

    public override void UnloadScene()
    {

        UnityEngine.Debug.Log("释放工程对象");
        SceneObjctManager.Instance.Clear();
        for (int i = 0; i < dynamicAddObject.Count; i++)
        {
            UnityEngine.Object.Destroy(dynamicAddObject[i]);
            dynamicAddObject[i] = null;
        }
        dynamicAddObject.Clear();
        // A pending progress callback receives 1 once before it is dropped.
        if (mOnProgress != null)
        {
            mOnProgress(1);
            mOnProgress = null;
        }
        if (progressBar != null)
        {
            progressBar.Progress = 0;
        }
        MonoSingleton<AnatomyManager>.Instance.Unload();
        MonoSingleton<DataManager>.Instance.Clear();
        lastObj = null;
        if (arBookCtrl != null)
        {
            arBookCtrl.Clear();
        }
        SimpleContext.Get<ISendMsgMobile>().UnityQuit();
        AsyncOperation source = Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Filters repeated clicks. Tapping object A twice loads its info once, because the second call
    /// finds lastObj equal to A. A null argument after a selection resets the shown info and clears
    /// lastObj.
    /// </summary>
    void LoadSelectData(GameObject _new)
    {
        if (lastObj != _new)
        {
            LoadSelectData(null, _new);
            lastObj = _new;
        }
    }

    void LoadSelectData(GameObject _old, GameObject _new)
    {
        if (_new == null)
        {
            anatomyViewModel.ModelInfo.Value = anatomyViewModel.CurrentModelInfomation;
            return;
        }
        // The lists are read again from the current model control on every click, so they follow
        // whichever model is loaded at that moment.
        modelRealtaionInfoList = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelRealtaionInfoList;
        modelExtensionInfoList = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelExtensionInfoList;
        unityMsgCtrl = SimpleContext.Get<IMenuListMsg>();
        modelHotPointList = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelHotPointList;
        if (modelRealtaionInfoList == null)
        {
            return;
        }
        var resumeID = modelRealtaionInfoList.GetResumeID(_new.name);
        string id = null;
        // Linear scan for the first relation entry whose Id equals the object's name. id stays
        // null when no entry matches.
        for (int i = 0; i < modelRealtaionInfoList.InfoList.Count; i++)
        {
            if (_new.name.Equals(modelRealtaionInfoList.InfoList[i].Id))
            {
                UnityEngine.Debug.Log("ResumeID" + modelRealtaionInfoList.InfoList[i].ResumeId);
                id = modelRealtaionInfoList.InfoList[i].ResumeId;
                break;
            }
        }
        UnityEngine.Debug.Log("当前对象的ID是：" + _new.name + "ResumeId:" + (id == null ? "null" : id));

        if (modelHotPointList != null)
        {
            if (modelHotPointList.ContainsID(_new.name) != null)
            {
                // Without multi-select, each hot point click replaces the list, so clicking H1
                // then H2 sends [H2]. With multi-select active, the same clicks send [H1, H2], and
                // a repeated name is not added twice.
                if (!anatomyViewModel.RightMultiBtnActive.Value)
                {
                    hotIdList.Clear();
                }
                if (!hotIdList.Contains(_new.name))
                    hotIdList.Add(_new.name);
                Singleton<ModelMenuMsgControl>.Instance.SendMsgBy(MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.TreeMenuDataList, hotIdList, unityMsgCtrl, null);
                // Returning here means a hot point never also shows resume information.
                return;
            }
        }
        // With no resume id, the panel falls back to the whole model's information.
        if (id == null || string.IsNullOrEmpty(id))
        {
            if (MonoSingleton<AnatomyManager>.Instance.CurrentModelControl != null)
            {
                anatomyViewModel.ModelInfo.Value = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl.ModelInfomation;
            }
            return;
        }
        if (modelExtensionInfoList == null)
        {
            return;
        }
        ModelExtensionInfo exInfo = null;
        for (int i = 0; i < modelExtensionInfoList.InfoList.Count; i++)
        {
            if (id.Equals(modelExtensionInfoList.InfoList[i].Id))
            {
                exInfo = modelExtensionInfoList.InfoList[i];
                break;
            }
        }
        if (exInfo == null)
        {
            return;
        }
        UnityEngine.Debug.Log("当前对象的扩展ID是：" + exInfo.Id);
        // Copies the matched extension entry into a new ModelInfomation. Assigning it to
        // ModelInfo.Value is what updates the view model.
        ModelInfomation info = new ModelInfomation()
        {
            Id = exInfo.Id,
            NameCN = exInfo.NameCN,
            NameEN = exInfo.NameEN,
            AudioPath = exInfo.audioPath,
            Resume = exInfo.Content
        };
        anatomyViewModel.ModelInfo.Value = info;
    }
}
