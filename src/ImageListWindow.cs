/*
 * Full-screen window that lists images as thumbnails and previews the selected one. UpdateView
 * copies the incoming ImageInfo list into imagePathList. ShowView hands that list to an
 * ImageListView and selects index 0, and the list view reports the chosen cell's path back through
 * SetImage to the ImagePreviewPanel. The up and down buttons step the selection index within the
 * list. Hiding clears the list, the preview and unused assets and turns the main camera back on,
 * so each show needs a fresh UpdateView first.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using SELBETO;
using SELBETO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 图片列表窗口
/// </summary>
[CustomUIClass("ImageListWindow", typeof(ImageListWindow))]
public class ImageListWindow : CommonUIBase
{

    private ImagePreviewPanel imagePreviewPanel;
    private ImageListView imageListView;
    private Camera mainCam;
    private Transform btn_thumb;
    private ToggleGroup toggleGroup;

    private int currentImageIndex;
    private List<ImageInfo> imagePathList = new List<ImageInfo>();

    public ImageListWindow()
    {
        UIDisType.mUIViewType = UIViewType.Normal;
        UIDisType.mUIViewMode = UIViewMode.FullScreen;
        UIDisType.mUIPierceType = UIPierceType.UnPierce;
    }

    public override void InitView()
    {
        base.InitView();
        toggleGroup = UIObject.GetComponent<ToggleGroup>();
        EnhancedScrollerCellView prefab = Resources.Load<EnhancedScrollerCellView>("ImageThumbButton");
        EnhancedScroller scroller = Util.FindChildTrans(UIObject, "ImageListScroller").GetComponent<EnhancedScroller>();
        imagePreviewPanel = UIObject.GetComponentInChildren<ImagePreviewPanel>();
        imageListView = new ImageListView(prefab, scroller) { ToggleGroup = toggleGroup, SetImageAction = SetImage };

        RegistButtonClickEvent("btn_close", delegate (object p) { HideSelf(); });
        RegistButtonClickEvent("btn_reset", delegate (object p) { imagePreviewPanel.OnReset(); });
        RegistButtonClickEvent("btn_up", delegate (object p)
        {
            currentImageIndex -= 1;
            // Keeps the index inside the list; with 5 images, pressing up at index 0 gives -1,
            // which is clamped back to 0.
            currentImageIndex = Mathf.Clamp(currentImageIndex, 0, imagePathList.Count - 1);
            imageListView.SetImage(currentImageIndex);
        });
        RegistButtonClickEvent("btn_down", delegate (object p)
        {
            currentImageIndex += 1;
            currentImageIndex = Mathf.Clamp(currentImageIndex, 0, imagePathList.Count - 1);
            imageListView.SetImage(currentImageIndex);
        });
    }

    public override void ShowView(Action _action = null)
    {
        // Camera.main is cached before base.ShowView and disabled while the window shows; HideView
        // enables that same cached camera again.
        mainCam = Camera.main;
        base.ShowView(_action);
        mainCam.enabled = false;
        imageListView.SetData(imagePathList);
        currentImageIndex = 0;
        // If the first cell exists, turning its toggle on makes it report its path, so the first
        // image loads into the preview.
        imageListView.SetImage(currentImageIndex);
    }

    public override void HideView(Action _action = null)
    {
        Clear();
        base.HideView(_action);
        mainCam.enabled = true;
    }

    public override void UpdateView(object _uiData = null)
    {
        base.UpdateView(_uiData);
        Clear();
        imagePathList.Clear();
        foreach (ImageInfo infoData in _uiData as List<ImageInfo>)
        {
            imagePathList.Add(infoData);
        }
    }

    private void SetImage(string _path)
    {
        imagePreviewPanel.LoadImage(_path);
    }

    private void Clear()
    {
        imageListView.Clear();
        imagePathList.Clear();
        imagePreviewPanel.Clear();
        // A forced collection followed by unloading unused assets releases the sprites that the
        // list and the preview have just let go.
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public override void Dispose()
    {
        base.Dispose();
        Clear();
    }
}
