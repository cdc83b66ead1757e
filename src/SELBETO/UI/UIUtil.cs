/*
 * Static UGUI helpers. They place objects under canvases, map world and screen points into canvas
 * space, clone buttons from a template and wire click handlers from IButtonInfo data, and raycast
 * to test whether a pointer is over UI. The raycast helpers keep static event-system, raycaster,
 * pointer-data and result-list fields shared by every call. WorldToUI relies on IsInView, which
 * always tests against Camera.main rather than the camera passed in. CreateButtonList builds every
 * button through CreateButton, placing each clone under the template's own parent.
 */
using kernal;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace SELBETO.UI
{
    public class UIUtil
    {
        private static PointerEventData uiPointerEventData;
        private static EventSystem uiEventSystem;
        private static GameObject _obj;

        private static List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();

        /// <summary>
        /// 填充子物体到画布
        /// </summary>
        /// <param name="_parent"></param>
        /// <param name="_child"></param>
        public static void AddChildForCanvas(GameObject _parent, GameObject _child)
        {
            // SetParent keeps the world pose here, so the local resets below then snap the child
            // to the parent's origin with no rotation and unit scale.
            _child.transform.SetParent(_parent.transform);
            _child.layer = _parent.gameObject.layer;

            // A RectTransform is only added when missing. Its anchors end up stretched from (0,0)
            // to (1,1), so it fills the parent.
            if (_child.GetComponent<RectTransform>() == null)
            {
                var rt = _child.AddComponent<RectTransform>();
                rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
            }
            _child.transform.localPosition = Vector3.zero;
            _child.transform.localEulerAngles = Vector3.zero;
            _child.transform.localScale = Vector3.one;
        }
        /// <summary>
        /// Reparents a UI child while keeping its anchored position, size and scale. SetParent
        /// would otherwise adjust these to preserve world placement. Without a RectTransform the
        /// child is not reparented at all.
        /// </summary>
        public static void AnchorUIChild(GameObject _parent, GameObject _child)
        {
            Vector3 _pos = Vector3.zero;
            Vector2 _size = Vector2.zero;
            Vector3 _scale = Vector3.one;
            var rt = _child.GetComponent<RectTransform>();
            if (rt != null)
            {
                _pos = rt.anchoredPosition;
                _size = rt.sizeDelta;
                _scale = rt.localScale;

                _child.transform.SetParent(_parent.transform);
                _child.layer = _parent.gameObject.layer;

                rt.anchoredPosition = _pos;
                rt.sizeDelta = _size;
                rt.localScale = _scale;
            }
        }
        /// <summary>
        /// 世界坐标转Canvas坐标
        /// </summary>
        /// <param name="_canvas"></param>
        /// <param name="_camera"></param>
        /// <param name="_pos"></param>
        /// <returns></returns>
        public static Vector3 WorldToUI(Canvas _canvas, Camera _camera, Vector3 _pos)
        {
            // Requires a CanvasScaler. The mapping uses its reference resolution rather than the
            // canvas's actual pixel size.
            var canvasScaler = _canvas.GetComponent<CanvasScaler>();
            float w = canvasScaler.referenceResolution.x;
            float h = canvasScaler.referenceResolution.y;

            Vector3 pos_UV = _camera.WorldToViewportPoint(_pos);
            if (IsInView(_pos))
            {
                // Shifts viewport 0..1 coordinates into a canvas space centred at 0. With
                // reference 1920x1080 and viewport (0.75, 0.5), the result is (0.75*1920-960,
                // 0.5*1080-540) = (480, 0).
                return new Vector3(pos_UV.x * w - w / 2f, pos_UV.y * h - h / 2f, 0f);
            }
            else
            {
                // Callers must check for this 9999 value, because it is returned instead of a real
                // position.
                return new Vector3(9999f, 9999f, 0f);//世界坐标对应Canvas坐标不在显示范围内
            }
        }

        /// <summary>
        /// 屏幕坐标到Canvas坐标转换
        /// </summary>
        /// <param name="_canvas"></param> 目标画布
        /// <param name="_camera"></param> 主相机
        /// <param name="_pos"></param>
        /// <returns></returns>
        public static Vector2 ScreenToUI(Canvas _canvas, Camera _camera, Vector3 _pos)
        {
            Vector2 pos = Vector2.zero;//屏幕坐标，默认为target显示屏中心点
            // The same camera is used to project the world point and as the UI camera for the
            // rectangle conversion.
            Vector3 apos = _camera.WorldToScreenPoint(_pos);//target处于屏幕的位置

            //将屏幕坐标转换为相对父级的本地坐标
            RectTransformUtility.ScreenPointToLocalPointInRectangle((_canvas.transform as RectTransform), apos, _camera, out pos);
            Debug.Log("屏幕坐标：" + _pos);
            return pos;
        }

        /// <summary>
        /// 判断坐标点是否在可视范围
        /// </summary>
        /// <param name="worldPos"></param>
        /// <returns></returns>
        public static bool IsInView(Vector3 worldPos)
        {
            Transform camTransform = Camera.main.transform;
            Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);
            Vector3 dir = (worldPos - camTransform.position).normalized;
            // The dot test is needed because points behind the camera can still get viewport
            // coordinates inside 0..1. A point directly behind gives a dot of -1, so the method
            // returns false. The viewport bounds are inclusive.
            float dot = Vector3.Dot(camTransform.forward, dir);
            //判断物体是否在相机前面
            if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 复制按钮
        /// </summary>
        /// <param name="_oriButton"></param>
        /// <returns></returns>
        public static GameObject CreateButton(GameObject _oriButton, Transform _parent = null)
        {
            if (_parent == null)
            {
                // With no parent given, the clone goes beside the template.
                _parent = _oriButton.transform.parent;
            }
            return CreateButton(_oriButton, _parent, Vector3.zero, Quaternion.identity, Vector3.one);
        }
        /// <summary>
        /// 复制按钮
        /// </summary>
        /// <param name="_oriButton"></param>
        /// <param name="_parent"></param>
        /// <param name="_localPos"></param>
        /// <param name="_localRot"></param>
        /// <param name="_localScale"></param>
        /// <returns></returns>
        public static GameObject CreateButton(GameObject _oriButton, Transform _parent, Vector3 _localPos, Quaternion _localRot, Vector3 _localScale)
        {
            // Clones the template. After an optional reparent, the local rotation, position and
            // scale are overwritten. With no parent the clone stays at the root, where local
            // values equal world values.
            var _button = GameObject.Instantiate(_oriButton);
            if (_parent != null)
            {
                _button.transform.SetParent(_parent);
            }
            _button.transform.localRotation = _localRot;
            _button.transform.localPosition = _localPos;
            _button.transform.localScale = _localScale;
            return _button;
        }
        /// <summary>
        /// 根据user户的数据进行实例化按钮,并且监听按钮点击。
        /// 参数说明，该方法 通过传入的_caseInfoObj，_oriButton， 添加监听，然后进行实例化之后返回实例化之后的按钮列表。
        /// 1、_caseInfoObj：数据用户要求需要实例化按钮的数据。
        /// 2、_oriButton：用于复制的原始按钮。 
        /// 3、_action : 调用方法 点击按钮响应的方法。
        /// </summary>
        /// <param name="_caseInfoObj"></param>
        /// <param name="_oriButton"></param>
        /// <param name="_action"></param>
        public static List<GameObject> CreateButtonList<T>(
            IButtonInfoList<T> _caseInfoObj,
            GameObject _oriButton,
            Action<string> _action) where T : IButtonInfo
        {
            // Takes the list from GetInfoList and hands it to the list overload.
            return CreateButtonList<T>(
                _caseInfoObj.GetInfoList(),
                _oriButton,
                _action);
        }

        public static List<GameObject> CreateButtonList<T>(
            List<T> _infoList,
            GameObject _oriButton,
            Action<string> _action) where T : IButtonInfo
        {
            //按钮缓存列表
            List<GameObject> buttonCacheList = new List<GameObject>();
            //按照案例数目创建按钮
            var _parent = _oriButton.transform.parent;
            // An empty list yields an empty result and leaves the template untouched.
            for (int i = 0; i < _infoList.Count; i++)
            {
                //实例化出来一个按钮
                var _caseID = _infoList[i].GetID();
                var _b = CreateButton(_oriButton, _parent);
                var _btn = _b.GetComponent<Button>();
                _b.GetComponent<Button>().onClick.AddListener(() =>
                {
                    _action(_caseID);
                });
                //设置按钮名字
                _b.GetComponentInChildren<Text>().text = _infoList[i].GetName();
                //设置按钮在线显示
                _btn.interactable = _infoList[i].GetEnable() ? true : false;
                //向缓存列表中添加此项
                buttonCacheList.Add(_b);
                //设置为显示
                _b.SetActive(true);
            }
            return buttonCacheList;
        }

        /// <summary>
        /// 射线检测UI界面
        /// </summary>
        public static bool CheckUIRayCast(Vector2 position)
        {
            // Raycasts through every raycaster known to the current EventSystem. It returns true
            // on any hit, and false when there is no EventSystem.
            uiEventSystem = EventSystem.current;
            if (uiEventSystem != null)
            {
                uiPointerEventData = new PointerEventData(uiEventSystem);
                uiPointerEventData.position = position;
                uiEventSystem.RaycastAll(uiPointerEventData, uiRaycastResultCache);
                if (uiRaycastResultCache.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Caches used only by the parameterless CheckUIRayCast. They are separate from the fields
        /// above.
        /// </summary>
        static EventSystem eventSystem;
        static GraphicRaycaster _raycastInCanvas;
        static PointerEventData eventData;
        static List<RaycastResult> list = new List<RaycastResult>();

        /// <summary>
        /// 是否在UGUI上
        /// </summary>
        /// <returns></returns>
        public static bool CheckUIRayCast()
        {
            // The EventSystem is captured on the first call and reused after that.
            if (eventSystem == null)
                eventSystem = EventSystem.current;

            if (_raycastInCanvas == null)
            {
                // Only the first GraphicRaycaster found is cached, so only that one canvas is
                // tested on later calls.
                _raycastInCanvas = GameObject.FindObjectOfType<GraphicRaycaster>();
            }

            if (_raycastInCanvas == null)
            {
                return false;
            }

            //新建一个ED
            eventData = new PointerEventData(eventSystem);
            //新建一个点坐标
            ITouchEvent touchEvent = SimpleContext.Get<ITouchEvent>();
            // When no ITouchEvent is available, the pointer keeps PointerEventData's default
            // position.
            if (touchEvent != null)
            {
                eventData.pressPosition = touchEvent.TouchPosition;
                eventData.position = touchEvent.TouchPosition;
            }
            //用于装返回的射线检测到的结果
            list = new List<RaycastResult>();
            //组装
            _raycastInCanvas.Raycast(eventData, list);

            return list.Count > 0;
        }

        /// <summary>
        /// 获取当前点击到的UI
        /// </summary>
        /// <returns></returns>
        public static GameObject GetCurrentSelectUI()
        {
            // Returns null when no raycaster reports a hit under the mouse.
            GameObject currentUI = null;
            GraphicRaycaster[] allGraphRaycaster = GameObject.FindObjectsOfType<GraphicRaycaster>();

            PointerEventData eventData = new PointerEventData(EventSystem.current);//创建事件
            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;
            List<RaycastResult> list = new List<RaycastResult>();
            // The list is cleared for each raycaster and only a hit drawn above the current best
            // replaces it, so the result is the topmost hit overall.
            RaycastResult best = default(RaycastResult);
            foreach (var raycast in allGraphRaycaster)
            {
                list.Clear();
                raycast.Raycast(eventData, list);
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        // The null check lets the first hit through even though best is still its
                        // default value.
                        if (currentUI == null || IsAbove(list[i], best))
                        {
                            best = list[i];
                            currentUI = list[i].gameObject;
                        }
                    }
                }
            }
            return currentUI;
        }

        /// <summary>
        /// Orders two hits by sorting-layer order, then sortingOrder, then depth. A tie returns
        /// false, so the earlier hit is kept. For example, on the same layer with orders 2 and 1,
        /// the first hit is above.
        /// </summary>
        private static bool IsAbove(RaycastResult a, RaycastResult b)
        {
            int la = SortingLayer.GetLayerValueFromID(a.sortingLayer);
            int lb = SortingLayer.GetLayerValueFromID(b.sortingLayer);
            if (la != lb) return la > lb;
            if (a.sortingOrder != b.sortingOrder) return a.sortingOrder > b.sortingOrder;
            return a.depth > b.depth;
        }
    }
}
