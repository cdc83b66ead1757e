/*
 * Runs the anatomy viewing scene. The constructor registers the view models, and InitScene hooks
 * object clicks and registers the mark-point, model-loader and UI services in SimpleContext.
 * OpenScene loads the asset bundles, shows the views and has AnatomyManager load the model at a
 * path built from the view model. A clicked object's name is checked against the hot-point list
 * first, then against the explanation and detail lists, and the result goes to ModelInfo or to the
 * menu messenger. UnloadScene releases the model and resources and detaches the click and quit
 * handlers.
 */
using Loxodon.Framework.Binding.Builder;
using SELBETO;
using SELBETO.Anatomy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CustomSceneClass("AnatomyScene", typeof(AnatomyScene))]
public class AnatomyScene : PSceneBase
{
    IMessenger messenger;
    IMarkPointCtrl markPointCtrl;

    protected string[] assetBundles;
    protected AnatomyViewModel anatomyViewModel;

    protected SystemToolBar systemToolBar;

    //讲解
    ModelRealtaionInfoList modelRealtaionInfoList = null;

    //详情
    ModelExtensionInfoList modelExtensionInfoList = null;

    ModelHotPointList modelHotPointList = null;
    /// <summary>
    /// Names of the hot-point objects selected so far, sent together to the menu messenger; no name
    /// is stored twice.
    /// </summary>
    List<string> hotIdList = new List<string>();

    IMenuListMsg unityMsgCtrl;

    /// <summary>
    /// The last object handled by the click handler, so a repeated click on the same object is
    /// ignored; nulling it lets the next click through.
    /// </summary>
    GameObject lastObj;

    public AnatomyScene()
    {
        messenger = SimpleContext.Get<IMessenger>();
        assetBundles = new string[] {
            "Zip", "prefab",
        };
        anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
        ViewModelBinder.Add<AnimationViewModel>();
    }

    public override void InitScene()
    {
        anatomyViewModel.ClickObject += LoadSelectData;
        CameraControlManager.Instance.OnInit();
        ManagerCenter.Dispatch(AreaCode.CAMERA, CameraView.ACTIVECAM, CameraTypeKey.CameraTypeBase);

        markPointCtrl = new AnatomyMarkPointCtrl();
        SimpleContext.Regist<IMarkPointCtrl>(markPointCtrl);

        SimpleContext.Regist<IModelLoader>(new ModelLoader());
        SimpleContext.Regist(new AnatomyUIController());

        systemToolBar = new SystemToolBar();
    }

    public override IEnumerator OpenScene()
    {
        anatomyViewModel.LoadReset += LoadReset;
       this.ActiveProgressBar(false);

       // Model loading waits until the "Zip" and "prefab" bundles have finished loading.
       yield return LoadBundles(assetBundles);

        var time = Time.realtimeSinceStartup;
        ManagerCenter.Dispatch(AreaCode.MaskScene, (byte)MaskSceneOrder.ShowWarning, "正在生成模型... 请耐心等待");
        ManagerCenter.Dispatch(AreaCode.MaskScene, SceneEvent.FadeIn, true);
        this.ActiveProgressBar(false);

        ShowUI();

        MonoSingleton<AnatomyManager>.Instance.OnInitialized();
        // No separator is added after RootPath, so it must end with one: RootPath "root/",
        // AuthorID "a1", ModelID "m2" gives "root/a1/m2".
        string path = anatomyViewModel.RootPath + anatomyViewModel.AuthorID + "/" + anatomyViewModel.ModelID;

        Debug.Log(path);
        MonoSingleton<AnatomyManager>.Instance.Load(path);
        anatomyViewModel.AppQuit += OnAnatomySceneQuit;

    }

    protected virtual void ShowUI()
    {
        ManagerCenter.Dispatch(AreaCode.View, (byte)ViewOrder.ShowView, "AnatomyInfoView");
        ManagerCenter.Dispatch(AreaCode.View, (byte)ViewOrder.ShowView, "ModelMenuListMsgView");
        ManagerCenter.Dispatch(AreaCode.View, (byte)ViewOrder.ShowView, "AnatomyToolBoxView");
    }

    public override void UnloadScene()
    {
        base.UnloadScene();
        ManagerCenter.Dispatch(AreaCode.MaskScene, SceneEvent.FadeOut, true);

        // The model is released before the resource manager resets.
        MonoSingleton<AnatomyManager>.Instance.Unload();        //释放人体结构资源

        MonoSingleton<LoxodonResManager>.Instance.OnReset(); //释放模型相关

        anatomyViewModel.ClickObject -= LoadSelectData;
        systemToolBar.Dispose();
        systemToolBar = null;
        anatomyViewModel.AppQuit -= OnAnatomySceneQuit;
        lastObj = null;
    }

    void OnAnatomySceneQuit()
    {
        ManagerCenter.Dispatch(AreaCode.Scene, "OnSceneChange", "AnatomyExamineScene");
    }

    protected void LoadReset()
    {
        modelRealtaionInfoList = null;
        modelExtensionInfoList = null;
        lastObj = null;
    }


    /// <summary>
    /// Clicks A, A, B handle A once, then B; a null click after A restores the whole model's
    /// information.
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
        // Null means nothing is selected, so the panel falls back to the current model's own
        // information.
        if (_new == null)
        {
            anatomyViewModel.ModelInfo.Value = anatomyViewModel.CurrentModelInfomation;
            return;
        }

        modelRealtaionInfoList = AnatomyManager.Instance.CurrentModelControl.ModelRealtaionInfoList;
        modelExtensionInfoList = AnatomyManager.Instance.CurrentModelControl.ModelExtensionInfoList;
        modelHotPointList = AnatomyManager.Instance.CurrentModelControl.ModelHotPointList;
        unityMsgCtrl = SimpleContext.Get<IMenuListMsg>();

        // A hot-point object sends menu messages instead of showing text and skips the lookups
        // below.
        if (modelHotPointList != null && modelHotPointList.ContainsID(_new.name) != null)
        {
            //通过互动模型，发送新消息
            if (!anatomyViewModel.RightMultiBtnActive.Value)
            {
                hotIdList.Clear();
            }
            if (!hotIdList.Contains(_new.name))
            {
                hotIdList.Add(_new.name);
            }
            ModelMenuMsgControl.Instance.SendMsgBy(AnatomyManager.Instance.CurrentModelControl.TreeMenuDataList, hotIdList, unityMsgCtrl);
            return;
        }
        else
        {
            // With no explanation list, the panel keeps what it showed before.
            if (modelRealtaionInfoList == null)
                return;
        }

        string tmpId = modelRealtaionInfoList.GetResumeID(_new.name);
        Debug.Log(" 传进来的模型名字： " + _new.name + "   modelRealtaionInfoList.GetResumeID :" + (tmpId == null ? "讲解id中没有" : tmpId));
        // A name with no explanation id shows the whole model's information instead.
        if (tmpId == null || string.IsNullOrEmpty(tmpId))
        {
            if (AnatomyManager.Instance.CurrentModelControl != null)
            {
                anatomyViewModel.ModelInfo.Value = AnatomyManager.Instance.CurrentModelControl.ModelInfomation;
            }
            return;
        }

        // A missing detail list or entry returns without changing ModelInfo.
        if (modelExtensionInfoList == null)
            return;

        ModelExtensionInfo tmpModelExtensionInfo = modelExtensionInfoList.GetInfo(tmpId);
        if (tmpModelExtensionInfo == null)
            return;

        // Content from the detail entry becomes the Resume text shown for the part.
        ModelInfomation tmpModelInfomation = new ModelInfomation()
        {
            Id = tmpModelExtensionInfo.Id,
            NameCN = tmpModelExtensionInfo.NameCN,
            NameEN = tmpModelExtensionInfo.NameEN,
            AudioPath = tmpModelExtensionInfo.audioPath,
            Resume = tmpModelExtensionInfo.Content,
        };
        anatomyViewModel.ModelInfo.Value = tmpModelInfomation;

    }
}
