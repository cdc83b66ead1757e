// Stand-in for UnityEngine.UI.CanvasScaler and GraphicRaycaster: the scaler keeps its settings; the raycaster's
// event camera is its canvas's camera (none for an overlay canvas), and its raycast finds nothing, since nothing is drawn on a screen.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] protected float m_ScaleFactor = 1;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = Mathf.Max(0.01f, value); }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        // 画布的相机；覆盖屏幕的画布没有相机
        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                return canvas != null ? canvas.worldCamera : null;
            }
        }

        // Nothing is drawn, so no graphic is ever hit.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
