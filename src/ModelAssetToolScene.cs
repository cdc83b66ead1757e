/*
 * Scene for the model asset tool. It loads the UI, model, tool and audio bundles and registers the
 * tool editor, marker and model loader services. It then opens the asset bundle manager window
 * before initializing AnatomyManager.
 */
using SELBETO;
using SELBETO.Anatomy;
using System.Collections;

[CustomSceneClass("ModelAssetToolScene", typeof(ModelAssetToolScene))]
public class ModelAssetToolScene : AnatomyScene
{
    IMessenger messenger;

    IMarkPointCtrl markPointCtrl;

    public ModelAssetToolScene()
    {
        // Resolved in the constructor, so IMessenger must already be registered in SimpleContext
        // when this scene is created.
        messenger = SimpleContext.Get<IMessenger>();
        assetBundles = new string[] { ABInfo.ASSET_UI, ABInfo.ASSET_MODE, ABInfo.ASSET_TOOLMODE, ABInfo.ASSET_AUDIOS };
    }

    public override void InitScene()
    {
        SimpleContext.Regist<ModelToolEditorMgr>(new ModelToolEditorMgr());
        CameraControlManager.Instance.OnInit();
        markPointCtrl = new MarkPointController();
        SimpleContext.Regist<IMarkPointCtrl>(markPointCtrl);
        SimpleContext.Regist<IModelLoader>(new ModelLoader());
    }

    public override IEnumerator OpenScene()
    {
        //UI设置0.4,场景(场景模型，AR模型，EXT模型)0.6
        ActiveProgressBar(true);
        yield return LoadBundles(assetBundles);
        ManagerCenter.Dispatch(MsgDefines.UPDATEPROGRESS, 1, "LoadModel");
        ManagerCenter.Dispatch(MsgDefines.UPLOADMODELDATA, 1, true);
        ActiveProgressBar(false);
        ShowUI();
        MonoSingleton<AnatomyManager>.Instance.OnInitialized();

    }

    protected override void ShowUI()
    {
        // Hands the AssetToolModeHandler singleton to the mall message, then issues the window
        // command and opens the same window as a common view.
        ManagerCenter.Dispatch(MsgDefines.MallMsg, 1, MonoSingleton<AssetToolModeHandler>.Instance);
        ManagerCenter.Dispatch(MsgDefines.SceneCommand, 1, SceneCommand.WindowAssetBundleManager);
        ManagerCenter.Dispatch(MsgDefines.OpenCommonView, 1, SceneCommand.WindowAssetBundleManager);
    }

}
