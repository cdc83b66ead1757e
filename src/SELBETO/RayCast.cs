/*
 * Turns touch press and release positions from an ITouchEvent, obtained from SimpleContext, into
 * physics raycasts through the current camera. A press raises ClickDownEvent with the hit
 * GameObject, and a release raises ClickUpEvent and then ClickEvent with the hit GameObject or
 * null. Touches are ignored while no camera is set or a UI element is selected, and ClickEvent
 * fires only when the release is within 100 pixels of the press. RayHitClass is a plain holder for
 * a hit transform, normal and position.
 */
using SELBETO.UI;

using UnityEngine;

namespace SELBETO
{
public class RayCast : IRayCast
{
  

    protected ITouchEvent touchEvent;
    protected Vector2 deltaPos;
    protected Ray _ray;
    protected RaycastHit mHit;
    public ClickDelegate ClickEvent { get; set; }
    public ClickDelegate ClickDownEvent { get; set; }
    public ClickDelegate ClickUpEvent { get; set; }
    protected Vector2 touchDownPos,touchUpPos;
    protected Collider downCollider;
    protected Collider upCollider;
    private GameObject eventObject;

    public RayCast()
    {
        touchEvent = SimpleContext.Get<ITouchEvent>();
        touchEvent.TouchPressAction += TouchPress;
        touchEvent.TouchReleaseAction += TouchRelease;
    }

    protected virtual void TouchPress(object _obj)            ////点击
    {
        if (touchEvent == null)
        {
            return;
        }
        if (CameraManage.Instance.CurrentCamera == null)
        {
            return;
        }
        if (UIUtil.GetCurrentSelectUI() != null)
        {
            return;
        }
       // _obj has to be a boxed Vector2 screen position; any other type throws
       // InvalidCastException on this unboxing cast.
       Vector2  mousePos = (Vector2)_obj;
        touchDownPos = mousePos;
        _ray = CameraManage.Instance.CurrentCamera.ScreenPointToRay(mousePos);
        if (Physics.Raycast(_ray, out mHit))
        {
            downCollider = mHit.collider;
            if (!UIUtil.CheckUIRayCast())
            {
                if(ClickDownEvent!=null)
                ClickDownEvent(downCollider.gameObject);
            }
        }
        else
        {
            downCollider = null;
        }
    }

    protected virtual void TouchRelease(object _obj)                 ////点击
    {
        if (touchEvent == null)
        {
            return;
        }
        if (CameraManage.Instance.CurrentCamera == null)
        {
            return;
        }
        if (UIUtil.GetCurrentSelectUI() != null)
        {
            return;
        }
        Vector2 mousePos = (Vector2)_obj;
        touchUpPos = mousePos;
        _ray = CameraManage.Instance.CurrentCamera.ScreenPointToRay(mousePos);
        if (Physics.Raycast(_ray, out mHit))
        {
            upCollider = mHit.collider;
            
            // When the pointer is over UI, a hit raises neither ClickUpEvent nor ClickEvent.
            if(!UIUtil.CheckUIRayCast())
            {
                if (ClickUpEvent != null)
                    ClickUpEvent(upCollider.gameObject);
                // touchDownPos comes from the last press that passed the early checks; for
                // example, a press at (10,10) and a release at (90,70) are exactly 100 apart,
                // which is not more than 100, so the click still fires.
                float dis = Vector2.Distance(touchUpPos, touchDownPos);
                if(dis > 100)
                {
                    return;
                }
                if (ClickEvent != null)
                    ClickEvent(upCollider.gameObject);
          }
        }
        else
        {
            upCollider = null;
            // On a miss, ClickUpEvent(null) is raised before any UI check, while ClickEvent(null)
            // still requires no UI under the pointer.
            if (ClickUpEvent != null)
            {
                ClickUpEvent(null);
            }
            float dis = Vector2.Distance(touchUpPos, touchDownPos);
            if (dis > 100)
            {
                return;
            }
            Debug.Log("RayCast:" + downCollider + "  " + upCollider);
            if (!UIUtil.CheckUIRayCast())
                if (ClickEvent != null)
                    ClickEvent(null);
        }

    }
    public virtual void OnUpdate()
    {

    }
}
public class RayHitClass
{
    public Transform HitTrans;
    public Vector3 Normal;
    public Vector3 Position;
    public RayHitClass(Transform hitTrans, Vector3 normal, Vector3 position)
    {
        HitTrans = hitTrans;
        Normal = normal;
        Position = position;
    }
}

}
