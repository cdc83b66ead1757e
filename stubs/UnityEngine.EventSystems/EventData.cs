// Stand-in for UnityEngine.EventSystems' event data (AbstractEventData, BaseEventData, PointerEventData,
// AxisEventData) and RaycastResult: plain holders of what an input module would fill in.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public InputButton button { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickCount = 0;
            scrollDelta = Vector2.zero;
            button = InputButton.Left;
        }

        // No raycast ever hits (nothing is drawn), so no camera saw the press.
        public Camera pressEventCamera
        {
            get { return null; }
        }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;
        public int sortingLayer;
        public int sortingOrder;
        public int depth;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }
    }
}
