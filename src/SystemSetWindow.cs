/*
 * Settings window with three toggles; switching one on sets the current camera's background to the
 * colour of that toggle's target graphic, and switching one off changes nothing.
 */
using SELBETO;
using SELBETO.UI;
using UnityEngine.UI;

/// <summary>
/// 系统设置窗口
/// </summary>
[CustomUIClass("SystemSetWindow", typeof(SystemSetWindow))]
public class SystemSetWindow : CommonUIBase
{
    //背景1
    private Toggle bg1;
    //背景2
    private Toggle bg2;
    //背景3
    private Toggle bg3;

    public SystemSetWindow()
    {
        UIDisType.mUIViewMode = UIViewMode.AdditiveInstantiate | UIViewMode.SequenceInstantiate;
        UIDisType.mUIPierceType = UIPierceType.UnPierce;
        UIDisType.mUIViewType = UIViewType.Normal;
    }

    public override void InitView()
    {
        base.InitView();
        bg1 = UIObject.transform.FindChildByName<Toggle>("Toggle_bg1");
        bg2 = UIObject.transform.FindChildByName<Toggle>("Toggle_bg2");
        bg3 = UIObject.transform.FindChildByName<Toggle>("Toggle_bg3");

        // All three toggles are cleared before any listener is attached, so this reset does not
        // touch the camera colour.
        bg1.isOn = false;
        bg2.isOn = false;
        bg3.isOn = false;

        bg1.onValueChanged.AddListener(OnBg1Changed);
        bg2.onValueChanged.AddListener(OnBg2Changed);
        bg3.onValueChanged.AddListener((p) =>
        {
            // Same rule as OnBg1Changed and OnBg2Changed, written inline for the third toggle.
            if (p) { SetCamBg(bg3.targetGraphic.color); }
        });

        RegistButtonClickEvent("btn_close", OnCloseClick);
    }

    /// <summary>
    /// 设置相机背景
    /// </summary>
    private void SetCamBg(UnityEngine.Color _color)
    {
        // Writes to whichever camera CameraManage reports as current at the moment of the click.
        CameraManage.Instance.CurrentCamera.backgroundColor = _color;
    }

    /// <summary>
    /// 背景1选项勾选事件
    /// </summary>
    private void OnBg1Changed(bool p)
    {
        if (p) { SetCamBg(bg1.targetGraphic.color); }
    }

    /// <summary>
    /// 背景2选项勾选事件
    /// </summary>
    private void OnBg2Changed(bool p)
    {
        if (p) { SetCamBg(bg2.targetGraphic.color); }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void OnCloseClick(object p)
    {
        HideSelf(() => { });
    }
}
