/*
 * Full-screen viewer for a captured image, opened through UIManager with a Sprite as UI data.
 * UpdateView shows the sprite on the root Image and plays a flash: the white overlay fades to
 * transparent over 0.3 seconds, then the window scales to 1.2. Update keeps the close and save
 * buttons at the window's scale. Saving stamps a watermark, writes a JPG through a save dialog and
 * reports through a message box and the static CallBackImageSaveAction, while the return button
 * reports false. HideView resets overlay, sprite and scale for the next show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SELBETO;
using UI = SELBETO.UI;
using DG.Tweening;

public class ImageShowWinow : CommonUIBase
{
    Image photoEffectPanel;
    Image imagePanel;
    Texture2D currentTexture;
    RectTransform close;
    RectTransform save;
    RectTransform window;
    /// <summary>
    /// Window scale seen on the previous frame; it starts at 0, so the first Update copies the
    /// scale to both buttons.
    /// </summary>
    float lastScale;

    /// <summary>
    /// Static, so one subscriber list is shared by all instances; it receives true as soon as the
    /// watermark loads, before the dialog result is known.
    /// </summary>
    public static Action<bool> CallBackImageSaveAction; //是否誊写成功

    public ImageShowWinow()
    {
        UIDisType.mUIViewType = UI.UIViewType.Normal;
        UIDisType.mUIViewMode = UI.UIViewMode.ColorTransparent;
        UIDisType.mUIPierceType = UI.UIPierceType.Pierce;
    }

    public override void InitView()
    {
        base.InitView();
        imagePanel = UIObject.GetComponent<Image>();
        window = UIObject.GetComponent<RectTransform>();
        photoEffectPanel = UIObject.FindChildTrans(ChildrenIndex.PhotoEffectPanel).GetComponent<Image>();
        // The overlay starts opaque white so that Effect can fade it out over the image.
        photoEffectPanel.color = Color.white;
        UIObject.transform.localScale = Vector3.one;
        close = UIObject.FindChildTrans(ChildrenIndex.Button_Return).GetComponent<RectTransform>();
        save = UIObject.FindChildTrans(ChildrenIndex.Button_Save).GetComponent<RectTransform>();
        RegistButtonClickEvent(ButtonName.Button_Return, Show);
        RegistButtonClickEvent(ButtonName.Button_Save, p => { SaveImage(); });
    }

    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);

    }

    public override void HideView(Action _action = null)
    {
        // The reset is appended to the caller's action and both go to base.HideView; it clears the
        // capture and sprite and restores the white overlay and unit scale.
        _action += () =>
        {
            MonoSingleton<ImageManager>.Instance.ClearCapture();

            imagePanel.sprite = null;
            photoEffectPanel.color = Color.white;
            UIObject.transform.localScale = Vector3.one;
        };
        base.HideView(_action);

    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);

        // UIData must be a Sprite; any other value leaves _sprite null and reading its texture
        // fails.
        Sprite _sprite = UIData as Sprite;
        currentTexture = _sprite.texture;
        imagePanel.sprite = _sprite;
        Effect();
    }

    public override void Update()
    {
        // Only x is compared, which is enough because DOScale with one float scales all axes
        // alike.
        if (lastScale != window.localScale.x)
        {
            if (close != null)
                close.localScale = window.localScale;
            if (save != null)
                save.localScale = window.localScale;
            lastScale = window.localScale.x;
        }
    }

    void Effect()
    {
        DOTween.ToAlpha(() => photoEffectPanel.color, c => photoEffectPanel.color = c, 0, 0.3f)
            .OnComplete(() =>
            {
                var tweener0 = UIObject.transform.DOScale(1.2f, 0.08f).SetEase(Ease.InSine);
            });
    }

    private void SaveImage()
    {
        Sprite watermark = Resources.Load<Sprite>(ConstBase.Watermark_Gizmos);
        if (watermark == null)
        {
            SetImageSaveAction(false);
            return;
        }
        SetImageSaveAction(true);

        // The watermark offsets come from the screen size times WatermarkMulScale, x minus 10
        // pixels; e.g. a 1920 wide screen with a 0.5 factor gives x 950.
        byte[] image = currentTexture.AddWatermark(watermark.texture, (int)(Screen.width * ConstBase.WatermarkMulScale) - 10, (int)(Screen.height * ConstBase.WatermarkMulScale)).TextureToJPG();
        string masg = "图片保存成功！";
        // hh is the 12-hour clock, so 13:05:09 and 01:05:09 give the same time part 010509.
        if (!DialogUtil.Save(image, DateTime.Now.ToString("yyyyMMdd-hhmmss")))
        {
            masg = "图片保存失败！";
        }

        // Both dispatches run whether the dialog saved or not; only the message text differs.
        ManagerCenter.Dispatch((int)AreaCode.UI, 1, new MessageData<object, object>(ConstBase.MessageBoxWinow_Show, masg));
        ManagerCenter.Dispatch((int)AreaCode.INPUT, 4868, HotAreaControlConst.FullScreen_ShowOnlyPress);
    }

    void SetImageSaveAction(bool isOk)
    {
        if (CallBackImageSaveAction != null) CallBackImageSaveAction(isOk);
    }

    /// <summary>
    /// Bound to Button_Return: sends the same input dispatch as after saving and reports false,
    /// without calling HideView here.
    /// </summary>
    void Show(object p)
    {
        ManagerCenter.Dispatch((int)AreaCode.INPUT, 4868, HotAreaControlConst.FullScreen_ShowOnlyPress);
        SetImageSaveAction(false);
    }
}
