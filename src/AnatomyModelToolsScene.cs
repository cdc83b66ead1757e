/*
 * Sets up the anatomy model editing scene. InitScene registers the editor manager, the mark point
 * controller and the model loader in SimpleContext, and starts camera control. OpenScene then
 * loads the listed asset bundles behind a progress bar, sends the version text, hides all layer
 * nodes, shows the tree, info and menu panels, and finally initialises AnatomyManager. Unloading
 * turns editor raycasting off.
 */
using System.Collections;
using System.Collections.Generic;
using SELBETO;
using UnityEngine;
using SELBETO.Anatomy;

/// <summary>
/// 解剖模型编辑场景
/// </summary>
[CustomSceneClass("AnatomyModelToolsScene", typeof(AnatomyModelToolsScene))]
public class AnatomyModelToolsScene : PSceneBase
{

    private IMessenger messenger;
    private IMarkPointCtrl markPointCtrl;

    /// <summary>
    ///此场景下 需要加载的 AB 包
    /// </summary>
    protected string[] assetBundles = new string[] { "ui", "ui_camera", "model_anatomy", "model_ex" };

    /// <summary>
    /// IMessenger is resolved from SimpleContext at construction, so it must be registered before
    /// this scene is created.
    /// </summary>
    public AnatomyModelToolsScene()
    {
        messenger = SimpleContext.Get<IMessenger>();
    }

    /// <summary>
    /// Services registered here are looked up later through SimpleContext, so this must run before
    /// any code resolves IMarkPointCtrl, IModelLoader or ModelToolEditorMgr.
    /// </summary>
    public override void InitScene()
    {
        var animationViewModel = ViewModelBinder.Add<AnimationViewModel>();
        SimpleContext.Regist<ModelToolEditorMgr>(new ModelToolEditorMgr());
        //初始化摄像机控制
        CameraControlManager.Instance.OnInit();
        markPointCtrl = new MarkPointController();
        SimpleContext.Regist<IMarkPointCtrl>(markPointCtrl);
        SimpleContext.Regist<IModelLoader>(new ModelLoader());
    }

    /// <summary>
    /// 打开场景
    /// </summary>
    /// <returns></returns>
    public override IEnumerator OpenScene()
    {
        //进度条
        this.ActiveProgressBar(true);
        //更新加载AB包
        yield return LoadBundles(assetBundles);
        double loadingTime = Time.realtimeSinceStartup;//测时

        ///显示版本号
        ManagerCenter.Dispatch(AreaCode.SCENE, "ChangeBottomInfo", "V 1.0.0.0.0.0.0.0");

        // Passing false makes every layer node inactive before the UI panels are shown.
        ManagerCenter.Dispatch(AreaCode.SCENE, SELBETO.Anatomy.CMDCode.CMD_ACTIVE_ALL_LAYER_NODE, false);

        //进度条
        this.ActiveProgressBar(false);

        //加载UI
        ShowUI();

        //进行模型初始化用到
        AnatomyManager.Instance.OnInitialized();
    }

    /// <summary>
    /// 初始化UI显示
    /// </summary>
    protected virtual void ShowUI()
    {
        //显示模型树
        ManagerCenter.Dispatch(AreaCode.ANATOMY, "ModelToolEditorTree", "A_ModelToolEditorTreeCtrlLayer");
        //显示模型信息
        ManagerCenter.Dispatch(AreaCode.ANATOMY, "ModelToolInfoEditor", "A_ModelToolInfoEditorLayer");
        //显示菜单
        ManagerCenter.Dispatch(AreaCode.ANATOMY, "ModelToolEditorMeun", "A_ModelToolMeunCtrlLayer");
    }

    public override void UnloadScene()
    {
        // Base unloading runs first, then the edit raycast flag is switched off for the anatomy
        // area.
        base.UnloadScene();
        //关闭标准的触发射线的代码
        ManagerCenter.Dispatch(
            AreaCode.ANATOMY, SELBETO.Anatomy.CMDCode.CMD_EDIT_CAN_REAYCAST, false);
    }
}
