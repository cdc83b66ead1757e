/*
 * Shows one sprite in a UI Image and lets the user zoom it with the scroll wheel and move it by
 * dragging. LoadImage resolves a path under streaming assets, resets the panel and loads a sprite
 * asynchronously through IImageOperation. The loaded sprite sets defaultSize and the
 * height-to-width ratio that SetSize uses when zooming. Scroll events on the panel and on its
 * parent feed SetSize, while pointer events drive a DragUI helper. The shared delta field ties the
 * two together: a pointer down zeroes it, and drag events are ignored once a scroll has set it.
 */
using System;
using System.Collections;
using SELBETO;
using UnityEngine;
using EventData = SELBETO.EventData;
using EventTriggerType = SELBETO.EventTriggerType;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class ImagePreviewPanel : MonoBehaviour
{
    private RectTransform rect;
    private RectTransform rectBg;

    private DragUI imageDrager;

    private Image imagePanel;

    private Vector2 defaultSize;
    /// <summary>
    /// Height-to-width ratio used by SetSize; it is replaced by the loaded sprite's own ratio.
    /// </summary>
    private float defaultSizeDelta = 0.5625f;

    private IImageOperation imageOperation;

    private float x;
    private float y;
    private float delta = 0.0f;

    private void Awake()
    {
        imageOperation = SimpleContext.Get<IImageOperation>();

        imagePanel = GetComponent<Image>();

        UIEventListener.AddListener(gameObject, EventTriggerType.Scroll,
            delegate (object p)
            {
                EventData _eventData = p as EventData;
                SetSizeDelta(_eventData);
            });
        // Listening on the parent as well lets scrolling over the background zoom the image.
        UIEventListener.AddListener(transform.parent.gameObject, EventTriggerType.Scroll,
            delegate (object p)
            {
                EventData _eventData = p as EventData;
                SetSizeDelta(_eventData);
            });
        rect = transform as RectTransform;
        rectBg = transform.parent as RectTransform;

        imageDrager = new DragUI();
        imageDrager.Range = new Vector2(Screen.width * 1.3f, Screen.height * 0.7f);
        UIEventListener.AddListener(gameObject, EventTriggerType.PointerDown,
            delegate (object p)
            {
                // SetSize(0) zeroes delta, so the check below never stops a drag from starting. A
                // scroll during the drag sets delta, and the following drag and pointer-up events
                // are then skipped.
                SetSize(0);
                if (Mathf.Abs(delta) > 0)
                {
                    return;
                }
                EventData data = p as EventData;
                imageDrager.OnBeginDrag(rectBg, rect, data); 
            });

        UIEventListener.AddListener(gameObject, EventTriggerType.Drag,
            delegate (object p)
            {
                if (Mathf.Abs(delta) > 0)
                {
                    return;
                }
                EventData data = p as EventData;
                imageDrager.OnDrag(rectBg, rect, data);
            });

        UIEventListener.AddListener(gameObject, EventTriggerType.PointerUp,
            delegate (object p)
            {
                if (Mathf.Abs(delta) > 0)
                {
                    return;
                }
                imageDrager.OnEndDrag();
            });
    }

    private void SetSizeDelta(EventData _eventData)
    {
        PointerEventData data = _eventData.Eventdata as PointerEventData;
        // Example: a scrollDelta.y of 1 becomes SetSize(10), which widens the image by 0.5 units.
        SetSize(data.scrollDelta.y * 10);
    }

    private void SetSize(float _delta)
    {
        delta = _delta;
        x = rect.sizeDelta.x;
        x += _delta * .05f;
        // Width stays between 0.1 and 3 times defaultSize.x, and height follows from the ratio.
        // For an 800x450 sprite, defaultSize.x is 400, so the width ranges from 40 to 1200, and a
        // width of 500 gives a height of 281.25, stored as 281 by the int casts.
        x = Mathf.Clamp(x, defaultSize.x * 0.1f, defaultSize.x * 3);
        y = x * defaultSizeDelta;
        rect.sizeDelta = new Vector2((int)x, (int)y);
    }

    private void Move(float x, float y)
    {
        Debug.Log(x + "\t" + y);
    }

    public void OnReset()
    {
        rect.anchoredPosition = Vector2.zero;
        rect.sizeDelta = defaultSize;
    }

    public void LoadImage(string _path, Action _action = null)
    {
        _path = PathUtil.GetStreamingAssetsPath() + _path;
        OnReset();

        // Stopping earlier coroutines keeps a previous, slower load from replacing the new image
        // when it finishes.
        StopAllCoroutines();
        IEnumerator coroutine = imageOperation.LoadAsynSprite(_path, null,
            delegate (Sprite _sprite)
            {
                // The image starts at half the sprite's pixel size, which is also the size OnReset
                // restores.
                defaultSize = new Vector2(_sprite.rect.width, _sprite.rect.height) * 0.5f;
                defaultSizeDelta = _sprite.rect.height / _sprite.rect.width;
                imagePanel.sprite = _sprite;
                rect.sizeDelta = defaultSize;
            });
        StartCoroutine(coroutine);
    }
    
    /// <summary>
    /// 通过www读图片
    /// </summary>
    private IEnumerator IELoadImage(string _path, Action _action)
    {
        WWW www = new WWW(_path);
        while (!www.isDone)
        {
            yield return null;
        }

        if (www.error == null)
        {
            Sprite sprite = ImageUtil.Byte2Sprite(www.bytes);
            defaultSize = new Vector2(sprite.rect.width, sprite.rect.height) * 0.5f;
            defaultSizeDelta = sprite.rect.height / sprite.rect.width;
            imagePanel.sprite = sprite;
            rect.sizeDelta = defaultSize;
        }

        www.Dispose();
        www = null;
        // _action runs whether or not the request failed.
        if (_action != null)
        {
            _action();
        }
    }

    public void Clear()
    {
        if (imagePanel != null)
        {
            imagePanel.sprite = null;
        }
        if (rect != null)
        {
            rect.sizeDelta = Vector2.zero;
        }
        AsyncOperation asyncOperation = Resources.UnloadUnusedAssets();
    }
}
