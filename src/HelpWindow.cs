/*
 * Help window with a close button and a main button. When UpdateView has stored a help video path
 * from UIHelpVideoPath's global, the main button dispatches PlayVideo with it and the window stays
 * open. Without a path, the main button just hides the window. The button label gets its fixed
 * text only if no path is known at InitView.
 */
using SELBETO;
using SELBETO.UI;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 帮助窗口
/// </summary>
[CustomUIClass(nameof(HelpWindow), typeof(HelpWindow))]
public class HelpWindow : CommonUIBase
{
    private string videoPath;
    private Text buttonText;
    private GameObject buttonGo;
    public HelpWindow()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.DoubleSided;
        UIDisType.mUIPierceType = UIPierceType.All;
    }
    public override void InitView()
    {
        base.InitView();
        buttonGo = Util.FindChildTrans(UIObject, "Button").gameObject;
        buttonText = Util.FindChildTrans(UIObject, "Text").GetComponent<Text>();
        // Checked at init time only. A path that arrives later through UpdateView does not change
        // the label.
        if (string.IsNullOrEmpty(videoPath))
        {
            buttonText.text = "进入系统";
        }
        RegistButtonClickEvent("CloseBtn", ClickButton_CLose);
        RegistButtonClickEvent(buttonGo, ClickButton_Start);
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        // Refreshed on every UpdateView, so the main button always uses the latest global value.
        videoPath = UIGlobeVariable.HelpVideoPath;
    }

    void ClickButton_CLose(object p)
    {
        HideSelf(() => { });
    }
    void ClickButton_Start(object p)
    {
        if (!string.IsNullOrEmpty(videoPath))
        {
            // Sent with the "Global" tag and a message keyed "VideoPath".
            ManagerCenter.Dispatch(GameEvent.PlayVideo, "Global", new MessageData<object, object>("VideoPath", videoPath));
        }
        else
        {
            HideSelf(() =>
            {
            });
        }
    }
}
