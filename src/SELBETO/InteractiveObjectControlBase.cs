/*
 * A MonoBehaviour base that, when its object has a MeshCollider, adds an ObjectTriggerEvent
 * component and routes that component's click, press and release events to overridable handlers
 * while the object is enabled. On a left-button press it records the pointer and transform
 * positions and dispatches a UI hide command. On a left-button release it records the same values
 * and dispatches a UI show command, so interacting with the object hides the UI until the button
 * is released.
 */
using SELBETO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SELBETO
{
public class InteractiveObjectControlBase:MonoBehaviour
{
    protected Transform trans;
    protected ITriggerEvent objectEvent;
    protected bool isMsDown = false;
    protected bool isDrag = false;
    protected Vector3 msDownPos, msUpPos;
    protected Vector2 msDPos, msUPos;
    
    protected virtual void Awake()
    {
        trans = transform;
        // Only objects with a MeshCollider get an event source; without one objectEvent stays null
        // and the enable, disable and destroy hooks return early.
        if (gameObject.GetComponent<MeshCollider>() != null)
        {
            objectEvent = gameObject.AddComponent<ObjectTriggerEvent>();
        }
    }
    
    protected virtual void OnEnable()
    {
        if (objectEvent == null)
        {
            return;
        }
        objectEvent.OnClick += Click;
        objectEvent.OnClickDown += ClickDown;
        objectEvent.OnClickUp += ClickUp;
    }

    protected virtual void OnDisable()
    {
        if (objectEvent == null)
        {
            return;
        }
        // Handlers are detached on disable so they stop firing while the object is inactive;
        // OnDestroy repeats this, and removing a delegate that is not attached has no effect in
        // C#.
        objectEvent.OnClick -=Click;
        objectEvent.OnClickDown -= ClickDown;
        objectEvent.OnClickUp -= ClickUp;
    }
    protected virtual void OnDestroy()
    {
        if (objectEvent == null)
        {
            return;
        }
        objectEvent.OnClick -= Click;
        objectEvent.OnClickDown -= ClickDown;
        objectEvent.OnClickUp -= ClickUp;
    }
    protected virtual void Click(object _eventData = null)
    {

    }
    protected virtual void ClickDown(object eventData=null)
    {
       
        // Event data that is not a PointerEventData casts to null, so only left-button pointer
        // events pass the check.
        PointerEventData mouse = eventData as PointerEventData;
        if (mouse != null && mouse.button == PointerEventData.InputButton.Left)
        {
            msDPos = mouse.position;
            isMsDown = true;
            ManagerCenter.Dispatch(CmdConst.CMD_UI, ActionConst.HIDE, null);
            msDownPos = trans.position;
        }
    }
    protected virtual void ClickUp(object eventData = null)
    {
        PointerEventData mouse = eventData as PointerEventData;
        if (mouse != null && mouse.button == PointerEventData.InputButton.Left)
        {
            msUPos = mouse.position;
            // disMs is the screen distance in pixels between press and release; for example, a
            // press at (100,100) and a release at (130,140) give 50.
            float disMs = Vector2.Distance(msUPos, msDPos);
            float disM = 100;
            isMsDown = false;
            ManagerCenter.Dispatch(CmdConst.CMD_UI, ActionConst.SHOW, null);
            msUpPos = trans.position;
        }
    }
   

}

}
