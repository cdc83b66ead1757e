// Stand-in for UnityEngine.Canvas, CanvasGroup and RectTransformUtility: nothing is drawn; a CanvasGroup
// keeps alpha, interactable and blocksRaycasts; a screen point maps into a rectangle by plain math.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class RectTransformUtility
    {
        // With no camera (a screen-space overlay canvas) the screen point is a world point; with a camera
        // the ray through the point is cut with the rectangle's plane. The result is in the rectangle's space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 world;
            if (cam == null)
            {
                world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            }
            else
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.forward;
                float denom = Vector3.Dot(ray.direction, normal);
                if (System.Math.Abs(denom) < 1e-6f) return false;
                float d = Vector3.Dot(rect.position - ray.origin, normal) / denom;
                if (d < 0f) return false;
                world = ray.GetPoint(d);
            }
            // into the rectangle's space: undo position, rotation and the scale of it and its parents
            Vector3 local = Quaternion.Inverse(rect.rotation) * (world - rect.position);
            Vector3 scale = Vector3.one;
            for (Transform t = rect; t != null; t = t.parent) scale = Vector3.Scale(scale, t.localScale);
            localPoint = new Vector2(scale.x != 0f ? local.x / scale.x : 0f, scale.y != 0f ? local.y / scale.y : 0f);
            return true;
        }
    }
}
