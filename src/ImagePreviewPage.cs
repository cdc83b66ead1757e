/*
 * Full-screen page that previews one image in an ImagePreviewPanel. UpdateView stores the image
 * path, taken from either a string or an ImageInfo. ShowView loads that path into the panel
 * through the callback given to the base show. Hiding or disposing the page clears the panel.
 */
using System;
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片预览-页面UI版
/// </summary>
[CustomUIClass("ImagePreviewPage", typeof(ImagePreviewPage))]
public class ImagePreviewPage : CommonUIBase
{

    private ImagePreviewPanel imagePreviewPanel;
    private Text NameText;

    private string imgPath;

    public ImagePreviewPage()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.FullScreen;
        UIDisType.mUIPierceType = UIPierceType.UnPierce;
    }

    public override void InitView()
    {
        base.InitView();
        NameText = UIObject.transform.FindChildByName<Text>("NameText");
        imagePreviewPanel = UIObject.GetComponentInChildren<ImagePreviewPanel>();
        RegistButtonClickEvent("CloseBtn", delegate (object p) { HideSelf(); });
    }

    public override void ShowView(Action _action = null)
    {
        _action += delegate () { imagePreviewPanel.LoadImage(imgPath);};
        base.ShowView(_action);
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        imagePreviewPanel.Clear();
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        // Types are compared exactly, so only a plain string or an ImageInfo sets imgPath; any
        // other value keeps the previous path.
        if (_uiData.GetType() == typeof(string))
        {
            imgPath = _uiData.ToString();
        }
        else if(_uiData.GetType() == typeof(ImageInfo))
        {
            ImageInfo infoData = _uiData as ImageInfo;
            imgPath = infoData.Path;
            // With an empty name, the label keeps whatever text it showed before.
            if (!string.IsNullOrEmpty(infoData.Name))
            {
                NameText.text = infoData.Name;
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        imagePreviewPanel.Clear();
    }
}
