/*
 * Runs the desktop anatomy scene. It loads the UI, audio and PC prefab bundles, opens the home,
 * button and hierarchy views, and then loads the model named in RunApp._info from the streaming
 * assets folder. If the launch info or the model name is missing, it shows a warning whose quit
 * action exits the application. A LoadModelCompleted handler turns the right-side UI buttons on or
 * off for the loaded model type, and the AppQuit subscription is removed on unload.
 */
using UnityEngine;
using System.Collections;
using SELBETO;
using SELBETO.Anatomy;

[CustomSceneClass("AnatomyPCScene", typeof(AnatomyPCScene))]
public class AnatomyPCScene : AnatomyScene
{
    public AnatomyPCScene()
    {
        assetBundles = new string[] { ABInfo.ASSET_UI, ABInfo.ASSET_AUDIOS, ABInfo.ASSET_PREEFAB_PC };
        anatomyViewModel.LoadModelCompleted += ModelInfoUI;
    }

    public override void InitScene()
    {
        // Registered before base.InitScene runs. The as cast leaves the entry null unless the
        // registered sender is a UnityMobileMsgControll.
        SimpleContext.Regist<IMenuListMsg>(SimpleContext.Get<ISendMsgMobile>() as UnityMobileMsgControll);
        base.InitScene();
        anatomyViewModel.AppQuit += OnAnatoyPCSceneExit;
        SimpleContext.Regist<ImageManagerController>(new ImageManagerController(ABInfo.ASSET_TEXTURE, ABInfo.ASSET_RESUME));
    }

    public override IEnumerator OpenScene()
    {
        anatomyViewModel.LoadReset += LoadReset;
        ActiveProgressBar(true);
        yield return LoadBundles(assetBundles);
        MonoSingleton<AnatomyManager>.Instance.OnInitialized();
        ManagerCenter.Dispatch(MsgDefines.BACKUI, MessageData.OPEN_HOME, "MiddleLevel");
        ManagerCenter.Dispatch(MsgDefines.OpenCommonView, MessageData.COMMON_WINDOWID_BUTTONS, "MiddleLevelUI");
        ManagerCenter.Dispatch(MsgDefines.OpenCommonView, MessageData.COMMON_WINDOWID_HIERARCHY, "MiddleLevel");
        if (RunApp._info != null)
        {
            if (!string.IsNullOrEmpty(RunApp._info.modelName))
            {
                // For example, modelName "Heart" gives streamingAssetsPath followed by
                // \Model\Heart, because the parts are joined with backslashes.
                string path = Application.streamingAssetsPath + "\\Model\\" + RunApp._info.modelName;
                Debug.Log("模型路径为:" + path);
                MonoSingleton<AnatomyManager>.Instance.Load(path);
                UserLogo.SetTextMesh(RunApp._info.userName);
            }
            else
            {
                ManagerCenter.Dispatch(MsgDefines.AlertMessage, MessageData.OPEN_WARN, new MessageData(MessageData.OPEN_QUIT, OnAnatoyPCSceneExit));
            }
        }
        else
        {
            ManagerCenter.Dispatch(MsgDefines.AlertMessage, MessageData.OPEN_WARN, new MessageData(MessageData.OPEN_QUIT, OnAnatoyPCSceneExit));
        }
        // Progress is set to 1 whether or not a model load started.
        ManagerCenter.Dispatch(MsgDefines.UPDATEPROGRESS, 1, "LoadModel");
        ManagerCenter.Dispatch(MsgDefines.UPLOADMODELDATA, 1, true);
        ActiveProgressBar(false);
    }

    public override void UnloadScene()
    {
        base.UnloadScene();
        anatomyViewModel.AppQuit -= OnAnatoyPCSceneExit;
    }

    void ModelInfoUI()
    {
        ModelShowerBase model = MonoSingleton<AnatomyManager>.Instance.CurrentModelControl;
        Debug.Log("当前选择是：" + model);
        if (model != null)
        {
            // Only the full anatomy, mirror and skin views turn the right UI buttons on, and any
            // other type turns them off. A null model leaves them unchanged.
            if (model.modelType == ModelShowEnum.AllAnatomyModel || model.modelType == ModelShowEnum.MirrorView || model.modelType == ModelShowEnum.SkinView)
            {
                Debug.Log(model.modelType);
                anatomyViewModel.RightUIBtnActive.Invoke(true);
            }
            else
            {
                anatomyViewModel.RightUIBtnActive.Invoke(false);
            }
        }
    }

    void OnAnatoyPCSceneExit()
    {
        Debug.Log("解剖PC场景退出游戏");
        Application.Quit();
    }
}
