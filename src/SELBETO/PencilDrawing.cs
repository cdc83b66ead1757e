using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SELBETO
{
    /// <summary>
    /// Turns a UI Image into a transparent input surface for line drawing. Pointer down, drag and
    /// up on the Image start, extend and finish a stroke in a PencilLineMgr. That manager parents
    /// each line under the Image's transform and places its points through a camera found under the
    /// main camera. Whether strokes can start at all depends on the Image's raycastTarget flag,
    /// which OnSetPencilOrEraserActive switches. Colour, size, arrow mode, undo, redo, clear and
    /// the screenshot calls are passed straight to the manager.
    /// </summary>
    public class PencilDrawing
    {
        /// <summary>
        /// Line prefab that the manager instantiates once per stroke.
        /// </summary>
        private GameObject prefabLine;
        private PencilLineMgr pencilLineMgr;
        public Image imageCanvas;

        private Camera camera;
        public PencilDrawing(Image image)
        {
            this.imageCanvas = image;
            // Raycasts start off, so the overlay ignores input until a brush or arrow is opened.
            OnSetPencilOrEraserActive(false);
            //将浮层的遮罩设置透明
            imageCanvas.color = new Color(0f, 0f, 0f, 0f);
            // Requires a child at "UI Root/Camera" under the main camera; Transform.Find returns
            // null otherwise and the GetComponentInChildren call throws.
            camera = Camera.main.transform.Find("UI Root/Camera").gameObject.GetComponentInChildren<Camera>();
            // Is null when no GameObject exists at this Resources path, and that null then reaches
            // every LineFeatureOnClickBegan call.
            prefabLine = Resources.Load("Prefab/PencilDrawing/PencilLine") as GameObject;
            pencilLineMgr = new PencilLineMgr(image.transform, camera);

            //给预制体增加触发监听
            AddTriggerListener(image.gameObject);
        }

        #region 监听
        //添加监听
        private void AddTriggerListener(GameObject obj)
        {
            // An EventTrigger already on the Image is reused rather than replaced.
            EventTrigger e = obj.GetComponent<EventTrigger>();
            if (e == null)
            {
                e = obj.AddComponent<EventTrigger>();
            }
            if (e.triggers.Count == 0)
            {
                // The list is replaced only when it has no entries, so any entries already present
                // stay and the three below are added after them.
                e.triggers = new List<EventTrigger.Entry>(3);
            }

            AddAction(e, UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown);
            AddAction(e, UnityEngine.EventSystems.EventTriggerType.Drag, OnPointerDrag);
            // Every call appends its own three entries, so building a second PencilDrawing on the
            // same Image registers a second set of callbacks.
            AddAction(e, UnityEngine.EventSystems.EventTriggerType.PointerUp, OnPointerUp);
        }

        //添加事件监听
        private void AddAction(EventTrigger _trigger, UnityEngine.EventSystems.EventTriggerType eventID, UnityEngine.Events.UnityAction<BaseEventData> action)
        {
            // Wraps the handler in a UnityAction and registers it as a new entry for a single
            // event type.
            UnityEngine.Events.UnityAction<BaseEventData> call = new UnityEngine.Events.UnityAction<BaseEventData>(action);
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = eventID;
            entry.callback.AddListener(call);
            _trigger.triggers.Add(entry);
        }

        //鼠标按下事件
        public void OnPointerDown(BaseEventData eventData)
        {
            PointerEventData cur = eventData as PointerEventData;

            Vector2 vec;
            // Only the success of the projection is checked: the press is ignored when the pointer
            // ray does not meet the Image's plane. The stroke's start point is read from input by
            // the line manager itself.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imageCanvas.rectTransform, cur.position, cur.pressEventCamera, out vec))
            {
                return;
            }
            pencilLineMgr.LineFeatureOnClickBegan(prefabLine);
        }

        //按住拖动事件
        public void OnPointerDrag(BaseEventData eventData)
        {
            PointerEventData cur = eventData as PointerEventData;

            Vector2 vecTo;
            // Both the current position and the previous one (position minus delta) must project
            // onto the Image's plane; if either fails, this drag step adds nothing to the stroke.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imageCanvas.rectTransform, cur.position, cur.pressEventCamera, out vecTo))
            {
                return;
            }
            Vector2 vecFrom;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(imageCanvas.rectTransform, cur.position - cur.delta, cur.pressEventCamera, out vecFrom))
            {
                return;
            }
           
            // The manager reads the pointer position itself, so the projected points are not
            // passed on.
            pencilLineMgr.LineFeatureOnClickHold();
        }

        //鼠标松开事件
        public void OnPointerUp(BaseEventData eventData)
        {
            // Has no projection check, so a release always finishes the current stroke.
            pencilLineMgr.LineFeatureOnClickReleased();
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="_color"></param>
        public void OnSetColor(Color _color)
        {
            pencilLineMgr.SetColor(_color);
        }

        /// <summary>
        /// 设置尺寸
        /// </summary>
        /// <param name="size"></param>
        public void OnSetSize(float size)
        {
            // Affects only lines created after this call, because width is applied when a line is
            // instantiated.
            pencilLineMgr.SetSize(size);
        }

        /// <summary>
        /// 设置选择是箭头还是铅笔
        /// </summary>
        /// <param name="op"></param>
        public void OnSetArrowOrPencil(bool op)
        {
            pencilLineMgr.SetArrowOrPencil(op);
        }

        public void OnUndo()
        {
            this.pencilLineMgr.Undo();
        }
        public void OnRedo()
        {
            this.pencilLineMgr.Redo();
        }
        public void Clear()
        {
            pencilLineMgr.Clear();
        }

        public void OnSetPencilOrEraserActive(bool op)
        {
            // With raycastTarget false the Image gets no pointer events, so none of the trigger
            // callbacks run and clicks reach whatever lies below it.
            imageCanvas.raycastTarget = op;
        }

        /// <summary>
        /// 截屏
        /// </summary>
        /// <returns></returns>
        public Texture2D ShotScreen(Rect rect)
        {
            // Uses the camera found in the constructor; rect is in screen pixels.
            return pencilLineMgr.CaptureCamera(camera, rect);
        }
        #endregion
    }
}
