/*
 * OnClick to OnScroll take 0 to 11, and each alias reuses its On value.
 */
namespace SELBETO
{
    /// <summary>
    /// UI事件类型，UIEventListener.AddListener 按它挂接回调
    /// Pointer* 等写法与对应的 On* 同值，注册时走同一个回调
    /// </summary>
    public enum EventTriggerType
    {
        OnClick,
        OnDown,
        OnUp,
        OnEnter,
        OnExit,
        OnDrag,
        OnBeginDrag,
        OnEndDrag,
        OnSelect,
        OnUpdateSelect,
        OnDbClick,
        OnScroll,
        PointerClick = OnClick,
        PointerDown = OnDown,
        PointerUp = OnUp,
        Drag = OnDrag,
        BeginDrag = OnBeginDrag,
        EndDrag = OnEndDrag,
        Select = OnSelect,
        Scroll = OnScroll,
        /// <summary>
        /// Counts on from Scroll (11), giving Deselect 12 and PointerMove 13, values no On member
        /// uses.
        /// </summary>
        Deselect,
        PointerMove
    }
}
