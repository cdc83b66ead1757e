/*
 * Lets the user name a screenshot and passes it to an ImageManagerController to save. UpdateView
 * expects a MessageData whose Arg1 is a Sprite and Arg2 the controller; it keeps the sprite's
 * texture and the controller and fills the name box with a time-based ID. OK saves and hides the
 * window from the save callback, cancel hides it at once, and hiding clears the name box.
 */
using SELBETO;
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 保存截图页面
/// </summary>
[CustomUIClass("SaveImageWinow", typeof(SaveImageWinow))]
public class SaveImageWinow : CommonUIBase
{
    /// <summary>
    /// 纹理
    /// </summary>
    private Texture2D texture;

    /// <summary>
    /// 文件名
    /// </summary>
    private string fileName;

    /// <summary>
    /// 文件名输入框
    /// </summary>
    private InputField nameInputField;

    /// <summary>
    /// 截图保存路径
    /// </summary>
    private string path;

    /// <summary>
    /// 截图管理器控制器
    /// </summary>
    private ImageManagerController imageMgrController;

    public SaveImageWinow()
    {
        UIDisType.mUIViewType = UIViewType.Middle;
        UIDisType.mUIViewMode = UIViewMode.AdditiveInstantiate | UIViewMode.SequenceInstantiate;
        UIDisType.mUIPierceType = UIPierceType.UnPierce;
    }
    public override void InitView()
    {
        base.InitView();
        // The Picture folder under the writable path is created each time the view initialises.
        path = PathUtil.GetWritePath() + "/Picture"; //在可写路径下创建文件夹
        FileUtil.CreateFolder(path);
        nameInputField = Util.FindChildTrans(UIObject, "InputField_name").GetComponent<InputField>();

        RegistButtonClickEvent("btn_ok", OnOkClick);

        RegistButtonClickEvent("btn_cancel", (p) =>
        {
            HideSelf(null);
        });
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        nameInputField.text = "";
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(null);
        MessageData<object, object> msg = _uiData as MessageData<object, object>;

        Debug.Log(msg.Arg1);

        // Only the sprite's texture is kept, so Arg1 must be a Sprite for .texture to be read.
        texture = (msg.Arg1 as Sprite).texture;
        imageMgrController = msg.Arg2 as ImageManagerController;

        nameInputField.text = Util.CreateIDByTime();
    }

    private void OnOkClick(object p)
    {
        string filename = nameInputField.text;
        // An emptied name box falls back to a new time-based ID.
        if (string.IsNullOrEmpty(filename))
        {
            filename = Util.CreateIDByTime();
        }

        imageMgrController.SaveImage(filename, texture, () =>
        {
            HideSelf(null);
        });
    }
}
