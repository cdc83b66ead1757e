/*
 * Scroller cell that shows one image's thumbnail and acts as a toggle in the list. SetData stores
 * the ImageInfo and, only while the cell's GameObject is active, loads the thumbnail and keeps the
 * selection callback. Turning the toggle on passes the image's Path to that callback.
 */
using System;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using SELBETO;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class ImageThumbButton : EnhancedScrollerCellView
{

    private ImageInfo imageInfo;
    private string texturePath;
    public Toggle toggle;
    private Image thumb;
    private Action<string> SetImageAction;
    private Sprite sprite;
    
    private IImageOperation imageOperation;
    private int index;
    private ImageInfo lastImageInfo;
    private void Awake()
    {
        imageOperation = SimpleContext.Get<IImageOperation>();
        thumb = Util.FindChildTrans(gameObject, "Thumb").GetComponent<Image>();
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(SetImage);
    }

    public ToggleGroup ToggleGroup
    {
        set { GetComponent<Toggle>().group = value; }
    }

    public void SetData(ImageInfo _info, Action<string> _action)
    {
        imageInfo = _info;
        // An inactive cell stores the info but loads no thumbnail and keeps its earlier callback.
        if (!gameObject.activeSelf)
        {
            return;
        }
        LoadImage();
        SetImageAction = _action;
        lastImageInfo = imageInfo;
    }

    public void LoadImage()
    {
        // A recycled cell may still be loading the thumbnail for its previous data; stopping that
        // load keeps the old sprite from landing on the new entry.
        StopAllCoroutines();
        string _path = PathUtil.GetStreamingAssetsPath() + imageInfo.Thumb;
        IEnumerator coroutine = imageOperation.LoadAsynSprite(_path, null,
            p =>
            {
                thumb.sprite = p;
            });
        Coroutine cor = StartCoroutine(coroutine);
    }

    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
        sprite = null;
    }

    private void SetImage(bool o)
    {
        // Turning off is ignored, so only the cell being switched on reports a path.
        if (o)
        {
            if (SetImageAction != null)
            {
                SetImageAction(imageInfo.Path);
            }
        }
    }
}
