/*
 * Graphic raycaster that uses TargetCamera for UI events. When none is assigned, it falls back to
 * the base event camera and caches it.
 */
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// 按钮射线处理，指定摄像机
/// </summary>
public class MyGraphicRaycaster : GraphicRaycaster
{
    public Camera TargetCamera;
    public override Camera eventCamera
    {
        get
        {
            if (TargetCamera == null)
            {
                TargetCamera = base.eventCamera;
            }
            return TargetCamera;
        }
    }
}
