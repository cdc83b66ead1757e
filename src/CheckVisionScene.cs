/*
 * Runs at start-up to check for an application update. It lowers the quality level, loads the
 * bundles and shows the load mask. When the update check returns a resource root path, that path
 * is stored in AnatomyViewModel and ExamineLoginScene is loaded.
 */
using SELBETO;
using SELBETO.Anatomy;
using System.Collections;
using UnityEngine;

[CustomSceneClass("CheckVisionScene", typeof(CheckVisionScene))]
public class CheckVisionScene : PSceneBase
{
    AutoUpdateAPP autoUpdate;
    protected string[] assetBundles;
    protected AnatomyViewModel anatomyViewModel;
    public CheckVisionScene()
    {
        assetBundles = new string[] {
            "Zip" , "prefab"
        };
        anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
    }

    public override IEnumerator OpenScene()
    {
        QualitySettings.SetQualityLevel(1, true);

        this.ActiveProgressBar(false);

        yield return LoadBundles(assetBundles);

        this.ActiveProgressBar(false);

        ManagerCenter.Dispatch(AreaCode.View, (byte)ViewOrder.ShowView, "LoadMask");

        autoUpdate = new AutoUpdateAPP();
        // The callback runs only when CheckVirsion supplies a path, so the login scene always
        // starts with RootPath set.
        yield return autoUpdate.CheckVirsion(path =>
        {
            anatomyViewModel.RootPath = path;
            SceneController.LoadScene("ExamineLoginScene");
        });
    }

}
