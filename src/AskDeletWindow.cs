/*
 * Confirmation dialog: InitView finds the label and wires both buttons, and UpdateView fills the
 * label and may store a confirm callback. Confirming runs that callback before hiding the window,
 * while cancelling only hides it.
 */
using SELBETO;
using SELBETO.UI;
using UnityEngine.UI;
using System;

/// <summary>
/// 功能性提示
/// </summary>
[CustomUIClass("AskDeletWindow", typeof(AskDeletWindow))]
public class AskDeletWindow : ModelZipUIViewBase
{
    private Action ConfirmButtonAction;

    private Text zipFileName;
    public AskDeletWindow()
    {
    }
    public override void InitView()
    {
        base.InitView();
        zipFileName = Util.FindChildTrans(UIObject, "文本框/Text").GetComponent<Text>();
        RegistButtonClickEvent("确认", DoConfirm);
        RegistButtonClickEvent("取消", (p) =>
        {
            MonoSingleton<UIManager>.Instance.HideUI(SELBETO.UI.UIPath.AskDeletWindow, null);
        });
    }


    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        // Exact type match on UIData: a name plus callback arrives as Arg1 and Arg3, and any other
        // payload is cast to string.
        if (UIData.GetType() == typeof(MessageData<object,object,Action >))
        {
            var temp = UIData as MessageData<object,object,Action>;
            zipFileName.text = (string)temp.Arg1;
            ConfirmButtonAction = temp.Arg3;
        }
        else
        {
            zipFileName.text =(string)_uiData;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        ConfirmButtonAction = null;

    }

    private void DoConfirm(object p)
    {
        if(ConfirmButtonAction != null)
        {
            ConfirmButtonAction();
        }

        // Hidden after the callback, so the callback runs while the window is still open.
        MonoSingleton<UIManager>.Instance.HideUI(SELBETO.UI.UIPath.AskDeletWindow, null);
    }

}
