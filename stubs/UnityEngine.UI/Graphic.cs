// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage and Text: they keep their values
// (color, sprite, texture, text...) and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            // UI 对象总有 RectTransform；普通 Transform 换成 RectTransform
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }

        // Sizing to the sprite's pixel size is layout work; nothing is drawn here.
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                        return;
                    m_Text = "";
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                }
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        // No font is measured: one line of fontSize per text line.
        public virtual float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(m_Text))
                    return 0;
                return m_Text.Split('\n').Length * m_FontSize;
            }
        }
    }
}
