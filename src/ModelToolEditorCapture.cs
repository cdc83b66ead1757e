/*
 * Grabs a region of the current camera view as a model preview and stores it beside the loaded
 * model. Capture fills captureSprite through a callback. Save writes it as preview.png plus a
 * scaled small_preview.png in a model subfolder of LoadModelPath, then reports the saved path to
 * the editor window. Showing the window loads any saved preview, and hiding or cancelling clears
 * the sprite. The three paths are rebuilt on every show from the current LoadModelPath.
 */
using DG.Tweening;
using Loxodon.Framework.Contexts;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[CustomUIClass("ModelToolEditorCapture", typeof(ModelToolEditorCapture))]
public class ModelToolEditorCapture : AnatomyModelToolUIBase
{
    const string SMALL_PREVIEW_FILE = "small_preview.png";
    const string PREVIEW_FILE = "preview.png";
    const string PREVIEW_FOLDER = "model";
    private string preview_path;
    private string preview_filePath;
    private string smallpreview_filePath;

    Button btn_capture;
    Button btn_cancel;
    Button btn_save;
    AnatomyViewModel anatomyViewModel;
    ModelToolViewModel modelToolViewModel;

    ModelToolEditorMgr modelToolEditorMgr;
    IFileOperation fileOperation;

    /// <summary>
    /// Supplies the camera that Capture reads from.
    /// </summary>
    ICameraController CameraController;
    private Image capturePanel;
    private Sprite captureSprite;
    private string infoId;

    public ModelToolEditorCapture()
    {
        UIDisType.mUIViewType = UIViewType.SingleUI_RemoveStack_CloseAll;
        fileOperation = SimpleContext.Get<IFileOperation>();
        modelToolEditorMgr = SimpleContext.Get<ModelToolEditorMgr>();
        CameraController = SimpleContext.Get<ICameraController>();
    }

    public override void InitView()
    {
        anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        modelToolViewModel = ViewModelBinder.Get<ModelToolViewModel>();
        base.InitView();
        preview_path = anatomyViewModel.LoadModelPath + "/" + PREVIEW_FOLDER;
        preview_filePath = preview_path + "/"+ PREVIEW_FILE;
        smallpreview_filePath = preview_path + "/" + SMALL_PREVIEW_FILE;
        btn_capture = UIObject.transform.FindChildByName<Button>("btn_Capture");
        btn_cancel = UIObject.transform.FindChildByName<Button>("btn_Cancel");
        btn_save = UIObject.transform.FindChildByName<Button>("btn_Save");
        capturePanel = UIObject.transform.FindChildByName<Image>("Img_Panel");

        btn_capture.onClick.AddListener(()=> { Capture(); });
        // Cancel drops the captured sprite before hiding, then asks UIManager to reshow its frozen
        // views.
        btn_cancel.onClick.AddListener(()=> {
            capturePanel.sprite = null;
            captureSprite = null;
            HideSelf(()=> { MonoSingleton<UIManager>.Instance.ReShowFreezeUIViews(); });
        });
        btn_save.onClick.AddListener(()=> { Save(); });
    }

    private void Capture()
    {
        // Fixed screen region: x 470, y 270, 430 wide and 330 high. The sprite arrives in the
        // callback, so a Save made before the callback runs finds captureSprite null and does
        // nothing.
        Rect rect = new Rect(470, 270, 430, 330);
        MonoSingleton<ImageManager>.Instance.Capture(CameraController.CurrentCamera, rect, true, (sprite) =>
        {
            captureSprite = sprite;
            capturePanel.sprite = sprite;
        });
    }
    private void Save()
    {
        // Without a capture, Save does nothing. Old files are deleted before writing so both files
        // come from the same capture.
        if(captureSprite != null)
        {
            FileUtil.CreateFolder(preview_path);
            if (File.Exists(preview_filePath))
            {
                File.Delete(preview_filePath);
            }
            if (File.Exists(smallpreview_filePath))
            {
                File.Delete(smallpreview_filePath);
            }
            Texture2D texture2D = captureSprite.texture;
            var bytes = ImageUtil.TextureToPNG(texture2D);
            var status1 = FileUtil.WriteBytes(preview_filePath, bytes);
            // The small preview is the same texture passed through ImageUtil.ScaleTexture with 50
            // before PNG encoding.
            bytes = ImageUtil.TextureToPNG(ImageUtil.ScaleTexture(texture2D, 50));
            var status2 = FileUtil.WriteBytes(smallpreview_filePath, bytes);
            // Sends the full-size file path to ModelToolEditor as a message under ModelFolderPath.
            ManagerCenter.Dispatch(AnatomyModelToolConst.OpenWindow, UIViewConst.ModelToolEditor, new MessageData<object,object>(AnatomyModelToolConst.ModelFolderPath, new MessageData<string,Action>("File Save Path : " + preview_filePath, null)));
        }
    }
    public override void ShowView(Action _action = null)
    {            
        // The paths are recomputed here so they follow the current LoadModelPath; LoadCaptureImage
        // is chained onto the show callback, so it reads with these new paths.
        preview_path = anatomyViewModel.LoadModelPath + "/" + PREVIEW_FOLDER;
        preview_filePath = preview_path + "/"+ PREVIEW_FILE;
        smallpreview_filePath = preview_path + "/" + SMALL_PREVIEW_FILE;
        _action += LoadCaptureImage;
        base.ShowView(_action);
    }

    public override void HideView(Action _action = null)
    {
        // Clearing is chained onto the hide callback so the next show starts without the last
        // capture.
        _action += () =>
        {
            capturePanel.sprite = null;
            captureSprite = null;
        };
        base.HideView(_action);
    }

    private void LoadCaptureImage()
    {
        Debug.Log(preview_path);
        // Only the folder is checked, not preview.png itself. When the folder is missing, the
        // panel is blanked but captureSprite keeps its old value.
        if (Directory.Exists(preview_path))
        {
            byte[] bytes = FileUtil.ReadFileWithByte(preview_filePath);
            captureSprite = ImageUtil.Byte2Sprite(bytes);
            capturePanel.sprite = captureSprite;
        }
        else
        {
            capturePanel.sprite = null;
        }
        
    }
}
