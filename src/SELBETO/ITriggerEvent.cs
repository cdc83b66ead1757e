/*
 * Holds nine settable callbacks, each taking an object: drag begin, drag and drag end, click down,
 * click up and click, and enter, exit and over.
 */
using System;

namespace SELBETO
{
    /// <summary>
    /// 对象触发事件接口: pointer callbacks of a scene object.
    /// </summary>
    public interface ITriggerEvent
    {
        Action<object> OnDragHandle { get; set; }

        Action<object> OnEndDragHandle { get; set; }

        Action<object> OnBeginDragHandle { get; set; }

        Action<object> OnClickDown { get; set; }

        Action<object> OnClickUp { get; set; }

        Action<object> OnClick { get; set; }

        Action<object> OnEnter { get; set; }

        Action<object> OnExit { get; set; }

        Action<object> OnOver { get; set; }
    }
}
