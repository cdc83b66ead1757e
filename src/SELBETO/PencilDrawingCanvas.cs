/*
 * Paints straight into pixels: a TextureDrawingAux sized to the Image's rect is shown as the
 * Image's sprite and edited by pointer events. A press stamps a filled circle, or in Sticker mode
 * a texture centred on the press point. A drag draws a pencil segment from the previous pointer
 * position to the current one. A release calls AddPencilDrawTexture. Pointer positions are moved
 * from pivot-relative local coordinates into texture pixels with the origin at the bottom-left.
 * The class is not a MonoBehaviour, so the segment is drawn by OnPointerDrag calling Update
 * directly.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace SELBETO
{
    public class PencilDrawingCanvas
    {
        /// <summary>
        /// File name that the parameterless SaveToFile appends to Application.dataPath.
        /// </summary>
        public const string FILENAME = "Drawing.png";

        public enum Mode
        {
            Pencil,
            Eraser,
            Sticker
        }

        public Image imageCanvas;

        /// <summary>
        /// Fully transparent colour used both to clear the texture and for eraser strokes, which
        /// also pass the erase flag.
        /// </summary>
        public Color eraseColor = new Color(0f, 0f, 0f, 0f);

        private TextureDrawingAux textureDrawingAux;
        private Mode mode;
        /// <summary>
        /// Size passed with each circle and pencil segment; it is set by DrawingSize and by the two
        /// Toggle methods.
        /// </summary>
        private int drawingSize = 2;
        private Color drawingColor = Color.black;
        private Vector2 pencilFrom;
        private Vector2 pencilTo;
        /// <summary>
        /// Set by OnPointerDrag and cleared by Update, so each stored segment is drawn exactly
        /// once.
        /// </summary>
        private bool drawPencil = false;
        private Texture2D stickerTexture;

        public PencilDrawingCanvas(Image _imageCanvas)
        {
            this.imageCanvas = _imageCanvas;
            if (!_imageCanvas.raycastTarget)
            {
                OnSetPencilOrEraserActive(false);
            }

            _imageCanvas.color = new Color(0f, 0f, 0f, 0f);

            // The rect size is truncated to whole pixels, so a rect of 800.6 by 600.4 gives an 800
            // by 600 texture.
            int width = (int)imageCanvas.rectTransform.rect.width;
            int height = (int)imageCanvas.rectTransform.rect.height;
            if (textureDrawingAux == null)
            {
                textureDrawingAux = new TextureDrawingAux(width, height);
                textureDrawingAux.Clear(eraseColor);
            }

            // The sprite covers the whole texture and has a centred pivot.
            Sprite sp = Sprite.Create(textureDrawingAux.Texture, new Rect(0, 0, textureDrawingAux.Width, textureDrawingAux.Height), Vector2.one * 0.5f);
            imageCanvas.sprite = sp;
            AddTriggerListener(imageCanvas.gameObject);
        }

        //添加监听
        private void AddTriggerListener(GameObject obj)
        {
            EventTrigger e = obj.GetComponent<EventTrigger>();
            if (e == null)
            {
                e = obj.AddComponent<EventTrigger>();
            }

            if (e.triggers.Count == 0)
            {
                e.triggers = new List<EventTrigger.Entry>(3);
            }

            AddAction(e, UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown);
            AddAction(e, UnityEngine.EventSystems.EventTriggerType.Drag, OnPointerDrag);
            AddAction(e, UnityEngine.EventSystems.EventTriggerType.PointerUp, OnPointerUp);
        }

        //添加事件监听
        private void AddAction(EventTrigger _trigger, UnityEngine.EventSystems.EventTriggerType eventID, UnityEngine.Events.UnityAction<BaseEventData> action)
        {
            UnityEngine.Events.UnityAction<BaseEventData> call = new UnityEngine.Events.UnityAction<BaseEventData>(action);
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = eventID;
            entry.callback.AddListener(call);
            _trigger.triggers.Add(entry);
        }

        void Update()
        {
            if (drawPencil)
            {
                // Eraser mode paints eraseColor and sets the erase flag; Pencil and Sticker use
                // drawingColor.
                Color color = mode == Mode.Eraser ? eraseColor : drawingColor;
                // The flag is cleared before drawing.
                drawPencil = false;
                textureDrawingAux.DrawPencil(pencilFrom, pencilTo, drawingSize, color, mode == Mode.Eraser);
            }
        }

        public void OnSetPencilOrEraserActive(bool op)
        {
            imageCanvas.raycastTarget = op;
        }

        /// <summary>
        /// Changes the size without changing the mode.
        /// </summary>
        public int DrawingSize { set { drawingSize = value; } }

        public void TogglePencilWithSize(int size)
        {
            mode = Mode.Pencil;
            drawingSize = size;
        }

        /// <summary>
        /// A sticker must be set here before a press in Sticker mode; otherwise OnPointerDown logs
        /// an error and draws nothing.
        /// </summary>
        public void ToggleSticker(Texture2D sticker)
        {
            mode = Mode.Sticker;
            stickerTexture = sticker;
        }

        public void ToggleEraserWithSize(int size)
        {
            mode = Mode.Eraser;
            drawingSize = size;
        }
        public void SetColor(Color color)
        {
            drawingColor = color;
        }
        public void ClearCanvas()
        {
            if (textureDrawingAux != null)
            {
                textureDrawingAux.Clear(eraseColor);
            }
        }

        public void SaveToFile()
        {
            // Writes to the project's data folder, for example <dataPath>/Drawing.png.
            SaveToFile(Application.dataPath + "/" + FILENAME);
        }

        public void SaveToFile(string filePath)
        {
            textureDrawingAux.SaveToFile(filePath);
        }

        #region Click事件
        public void OnPointerDown(BaseEventData eventData)
        {
            PointerEventData cur = eventData as PointerEventData;

            Vector2 pos;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imageCanvas.rectTransform, cur.position, cur.pressEventCamera, out pos))
            {
                return;
            }

            //因为来的坐标是已anchor和pivot为中心点的坐标 转换为以左下角为（0,0）的坐标系
            pos.x += imageCanvas.rectTransform.pivot.x * imageCanvas.rectTransform.rect.width;
            // Example: a 800 by 600 rect with pivot (0.5, 0.5) maps local (0, 0) to pixel (400,
            // 300) and local (-400, -300) to (0, 0).
            pos.y += imageCanvas.rectTransform.pivot.y * imageCanvas.rectTransform.rect.height;
            if (mode == Mode.Sticker)
            {
                if (stickerTexture == null)
                {
                    Debug.LogError("Should set sticker first!");
                    return;
                }
                // Centres the sticker on the press: a 64 by 64 sticker at (400, 300) is drawn from
                // (368, 268). Integer division drops the half pixel for odd sizes, so a width of
                // 33 gives an offset of 16.
                textureDrawingAux.DrawTexture(Mathf.RoundToInt(pos.x) - stickerTexture.width / 2, Mathf.RoundToInt(pos.y) - stickerTexture.height / 2, stickerTexture);
                // A sticker press draws no circle.
                return;
            }
            Color color = mode == Mode.Eraser ? eraseColor : drawingColor;
            // Coordinates are rounded to the nearest pixel, and drawingSize is passed with them.
            textureDrawingAux.DrawCircleFill(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), drawingSize, color, mode == Mode.Eraser);

        }

        public void OnPointerDrag(BaseEventData eventData)
        {
            // Stickers are placed only on press, so drags do nothing in this mode.
            if (mode == Mode.Sticker)
            {
                return;
            }
            PointerEventData cur = eventData as PointerEventData;

            Vector2 vecTo;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imageCanvas.rectTransform, cur.position, cur.pressEventCamera, out vecTo))
            {
                return;
            }
            Vector2 vecFrom;
            // The previous point is the current position minus this frame's delta, which links
            // each drag event to the one before it.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imageCanvas.rectTransform, cur.position - cur.delta, cur.pressEventCamera, out vecFrom))
            {
                return;
            }
            pencilFrom = vecFrom;
            pencilTo = vecTo;
            //因为来的坐标是已anchor和pivot为中心点的坐标 转换为以左下角为（0,0）的坐标系
            pencilFrom.x += imageCanvas.rectTransform.pivot.x * imageCanvas.rectTransform.rect.width;
            pencilFrom.y += imageCanvas.rectTransform.pivot.y * imageCanvas.rectTransform.rect.height;
            pencilTo.x += imageCanvas.rectTransform.pivot.x * imageCanvas.rectTransform.rect.width;
            pencilTo.y += imageCanvas.rectTransform.pivot.y * imageCanvas.rectTransform.rect.height;
            // The segment uses the same pivot-to-bottom-left conversion as OnPointerDown, so both
            // land in texture pixels.
            drawPencil = true;
            // Called directly because this class gets no engine Update calls; the segment is drawn
            // during the same drag event.
            Update();
        }

        public void OnPointerUp(BaseEventData eventData)
        {
            if (textureDrawingAux != null)
            {
                // Runs on every release in every mode, Sticker included.
                textureDrawingAux.AddPencilDrawTexture();
            }
        }
        #endregion

        public void UnDo()
        {
            if (textureDrawingAux != null)
            {
                textureDrawingAux.Undo();
            }
        }
        public void ReDo()
        {
            if (textureDrawingAux != null)
            {
                textureDrawingAux.ReDo();
            }
        }
    }
}
