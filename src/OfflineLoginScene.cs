/*
 * Offline login scene that reads its UI assets from AssetData/UI/zh_CN, one folder above the
 * application's data folder.
 */
using SELBETO;
using UnityEngine;

/// <summary>
/// 离线版登录界面
/// </summary>
[CustomSceneClass("OfflineLoginScene", typeof(OfflineLoginScene))]
public class OfflineLoginScene : ExamineLoginScene
{
    public OfflineLoginScene()
    {
        anatomyViewModel.RootPath = Application.dataPath + "/../AssetData/UI/" + "zh_CN";
    }
}
