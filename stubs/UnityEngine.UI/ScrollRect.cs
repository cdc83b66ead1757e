// Stand-in for UnityEngine.UI.ScrollRect: its content, vertical scrollbar and velocity are kept as values; there is
// no dragging or inertia, so it never moves by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private Scrollbar m_VerticalScrollbar;

        private Vector2 m_Velocity;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
    }
}
