/*
 * A raycast handler that ignores touch presses and releases while isKeyDown is set and otherwise
 * uses RayCast's handling; it also exposes a KeyClickEvent callback property.
 */
using System;
using SELBETO.UI;
using UnityEngine;

using SELBETO;

namespace SELBETO
{
public class KeyRayCast : RayCast, IRayCastKeyDown
{
    public System.Action<object> KeyClickEvent { get; set; }

    private Vector3 msDownPos;
    private bool isKeyDown=false;
    /// <summary>
    /// The base constructor subscribes TouchPress and TouchRelease to the touch source, so these
    /// overrides receive each touch.
    /// </summary>
    public KeyRayCast() : base()
    {
        
    }
    protected override void TouchPress(object _obj)            ////点击
    {
        if (isKeyDown)
        {
            return;
        }
        base.TouchPress(_obj);

    }
    protected override void TouchRelease(object _obj)                 ////点击
    {
        if (isKeyDown)
        {
            return;
        }
        base.TouchRelease(_obj);

    }
}

}
