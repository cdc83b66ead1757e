/*
 * Opens the mobile display scene. It forces quality level 2, loads the UI bundles behind a
 * progress bar and shows the version text. It then runs the app update check, and once that
 * reports an asset path, stores it as the anatomy view model's RootPath and loads the mobile login
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using SELBETO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 展现版手机场景
/// </summary>
[CustomSceneClass("CheckVisionMobileScene", typeof(CheckVisionMobileScene))]
public class CheckVisionMobileScene : PSceneBase
{
    /// <summary>
    /// 进入场景时更新加载AB包
    /// </summary>
    private SELBETO.AutoUpdateAPP autoUpdate;

    /// <summary>
    ///此场景下 需要加载的 AB 包
    /// </summary>
    protected string[] assetBundles = new string[] { "ui", "ui_camera" };

    protected SELBETO.Anatomy.AnatomyViewModel anatomyViewModel;

    public CheckVisionMobileScene()
    {
        this.anatomyViewModel = ViewModelBinder.Add<SELBETO.Anatomy.AnatomyViewModel>();
    }

    /// <summary>
    /// 打开场景
    /// </summary>
    /// <returns></returns>
    public override IEnumerator OpenScene()
    {
        // The second argument is false, so the quality change skips expensive changes such as
        // anti-aliasing.
        QualitySettings.SetQualityLevel(2, false);//在手机端打开进来就是高画质
        //进度条
        this.ActiveProgressBar(true);
        //更新加载AB包
        yield return LoadBundles(assetBundles);

        //进度条
        this.ActiveProgressBar(false);

        //显示版本号
        ManagerCenter.Dispatch(AreaCode.SCENE, "ChangeBottomInfo", "V 1.0.0.0.0.0.0.0");

        autoUpdate = new SELBETO.AutoUpdateAPP();
        
        // The coroutine waits on CheckVirsion, and the scene change happens only inside its
        // callback, so nothing else follows unless the callback runs.
        yield return this.autoUpdate.CheckVirsion((assetpath) =>
        {
            anatomyViewModel.RootPath = assetpath;
            //打开考核登录界面
            SceneController.LoadScene("ExamineLoginMobileScene");
        });//From Server to Local
    }
}
