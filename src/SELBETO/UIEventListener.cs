/*
 * Keeps one UIEventListener component per GameObject and relays Unity EventSystem callbacks to C#
 * events. Each event receives an EventData payload wrapping the sender object and the raw event
 * data. AddListener is the entry point: it picks the event from the EventTriggerType value and
 * subscribes through GetListener, which creates the component on first use. Each override builds
 * an EventData only when it will be used and invokes its event, and pointer clicks are split by
 * clickCount into single and double clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;



namespace SELBETO 
{
    /// <summary>
    /// This is the object passed to every event below, and handlers cast it back to read both
    /// fields. Eventdata holds a PointerEventData for pointer events but only a BaseEventData for
    /// the selection events.
    /// </summary>
    public class EventData
    {
        public GameObject SendObject;
        public BaseEventData Eventdata;
        public EventData(GameObject _sendObject, BaseEventData _eventdata)
        {
            SendObject = _sendObject;
            Eventdata = _eventdata;
        }
    }

    /// <summary>
    /// Derives from EventTrigger to receive every EventSystem interface callback. The overrides
    /// don't call base, so entries in EventTrigger's own triggers list are not run by these
    /// callbacks.
    /// </summary>
    public class UIEventListener : EventTrigger
    {
        public delegate void VoidDelegate(object _data);
        public event Action<object> onClick;
        public event Action<object> onDown;
        public event Action<object> onEnter;
        public event Action<object> onExit;
        public event Action<object> onUp;
        public event Action<object> onSelect;
        public event Action<object> onUpdateSelect;
        public event Action<object> onDrag;
        public event Action<object> onBeginDrag;
        public event Action<object> onEndDrag;
        public event Action<object> onDbClick;
        public event Action<object> onScroll;


        /// <summary>
        /// UI组件监听器
        /// </summary>
        public static void AddListener(GameObject _obj, EventTriggerType _ETType, Action<object> delHandle)
        {
            // A null object is ignored before any lookup, because GetListener dereferences its
            // argument.
            if (_obj == null)
                return;
            // A value matching no case subscribes nothing and adds no component.
            switch (_ETType)
            {
                case EventTriggerType.OnClick:
                    // Subscribing with += means that adding the same handler twice makes it run
                    // twice per event.
                    UIEventListener.GetListener(_obj).onClick += delHandle;
                    break;
                case EventTriggerType.OnDown:
                    UIEventListener.GetListener(_obj).onDown += delHandle;
                    break;
                case EventTriggerType.OnDrag:
                    UIEventListener.GetListener(_obj).onDrag += delHandle;
                    break;
                case EventTriggerType.OnEnter:
                    UIEventListener.GetListener(_obj).onEnter += delHandle;
                    break;
                case EventTriggerType.OnExit:
                    UIEventListener.GetListener(_obj).onExit += delHandle;
                    break;
                case EventTriggerType.OnSelect:
                    UIEventListener.GetListener(_obj).onSelect += delHandle;
                    break;
                case EventTriggerType.OnUp:
                    UIEventListener.GetListener(_obj).onUp += delHandle;
                    break;
                case EventTriggerType.OnUpdateSelect:
                    UIEventListener.GetListener(_obj).onUpdateSelect += delHandle;
                    break;
                case EventTriggerType.OnBeginDrag:
                    UIEventListener.GetListener(_obj).onBeginDrag += delHandle;
                    break;
                case EventTriggerType.OnEndDrag:
                    UIEventListener.GetListener(_obj).onEndDrag += delHandle;
                    break;
                case EventTriggerType.OnDbClick:
                    UIEventListener.GetListener(_obj).onDbClick += delHandle;
                    break;
                case EventTriggerType.OnScroll:
                    UIEventListener.GetListener(_obj).onScroll += delHandle;
                    break;
            }
        }

        /// <summary>
        /// UI组件监听器
        /// </summary>
        public static UIEventListener GetListener(GameObject go)
        {
            // Reusing an existing listener means repeated AddListener calls on one object share
            // one component and its subscriber lists.
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (listener == null) listener = go.AddComponent<UIEventListener>();
            return listener;
        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            // PointerEventData.clickCount counts clicks made in quick succession. A double click
            // therefore raises onClick with a count of 1 and then onDbClick with a count of 2, and
            // a third rapid click, with a count of 3, raises neither.
            if (eventData.clickCount == 2)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                if (onDbClick != null)
                {
                    onDbClick(_eventData);
                }
            }
            else if (eventData.clickCount == 1)
            {
                if (onClick != null)
                {
                    EventData _eventData = new EventData(this.gameObject, eventData);
                    onClick(_eventData);
                }
            }
        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            // The null check skips building an EventData when nobody is subscribed; the same
            // pattern holds for the handlers below.
            if (onDown != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onDown(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onEnter(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onExit(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {
            if (onUp != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onUp(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnSelect(BaseEventData eventBaseData)
        {
            // Selection callbacks carry a BaseEventData, so handlers of onSelect must not cast its
            // Eventdata to PointerEventData.
            if (onSelect != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventBaseData);
                onSelect(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnUpdateSelected(BaseEventData eventBaseData)
        {
            // The EventSystem sends this every frame to the selected object, so this event repeats
            // for as long as the object stays selected.
            if (onUpdateSelect != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventBaseData);
                onUpdateSelect(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnDrag(PointerEventData eventData)
        {
            if (onDrag != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onDrag(_eventData);
            }
        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            // Begin drag and end drag bracket the OnDrag calls of a single drag.
            if (onBeginDrag != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onBeginDrag(_eventData);
            }
        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnEndDrag(PointerEventData eventData)
        {
            if (onEndDrag != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onEndDrag(_eventData);
            }

        }

        /// <summary>
        /// 响应UI事件
        /// </summary>
        public override void OnScroll(PointerEventData eventData)
        {
            // Sent to the object under the pointer, and the wheel amount is in the event data's
            // scrollDelta.
            if (onScroll != null)
            {
                EventData _eventData = new EventData(this.gameObject, eventData);
                onScroll(_eventData);
            }

        }

    }
}
