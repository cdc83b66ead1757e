// Stand-in for UnityEngine.UI.Selectable and ColorBlock: the interactable flag, the colours kept as values, and the
// pointer enter/exit handlers that derived controls override. Colour transitions are drawing and are not done.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        private Color m_NormalColor;
        private Color m_HighlightedColor;
        private Color m_PressedColor;
        private Color m_DisabledColor;
        private float m_ColorMultiplier;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }

        // Unity's default tints
        internal static ColorBlock Default()
        {
            ColorBlock c = new ColorBlock();
            c.m_NormalColor = new Color(1f, 1f, 1f, 1f);
            c.m_HighlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
            c.m_PressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f);
            c.m_DisabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f);
            c.m_ColorMultiplier = 1.0f;
            return c;
        }
    }

    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private ColorBlock m_Colors = ColorBlock.Default();
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Unity also returns false when a parent CanvasGroup blocks interaction; this stub looks
        /// only at the interactable flag.
        /// </summary>
        protected bool IsInteractable()
        {
            return m_Interactable;
        }

        protected override void Awake()
        {
            if (m_TargetGraphic == null)
                m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>
        /// Unity moves the control into its highlighted state here; this body is empty, so no state
        /// changes on enter or exit.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
