/*
 * Lists the anatomy message kinds. Members up to OnDbClickObject are numbered 0 to 25 in order, so
 * inserting one shifts every later value.
 */
namespace SELBETO
{
    /// <summary>
    /// 解剖消息类型，消息名取枚举名（ToString）
    /// </summary>
    public enum AnatomyMessageType
    {
        OnForcus,
        OnForcusOnFreeze,
        AnatomyReset,
        Unfreezed,
        Freezed,
        HideSelected,
        HideOther,
        TransparentSelected,
        TransparentOther,
        SelectOther,
        Undo,
        Forcus,
        ResetPosition,
        HideAll,
        DragMove,
        Multiple,
        Reset,
        HideSel,
        SelectOtherModel,
        UndoSelectModel,
        MultiHideModel,
        MultiDragHideModel,
        MultiSelectModel,
        DefaultAddHotpointInfo,
        DragEndSelectModel,
        OnDbClickObject,
        /// <summary>
        /// 鼠标按下（作为区域码派发）
        /// </summary>
        OnMouseDown = 100,
        /// <summary>
        /// Numbered 101, right after OnMouseDown, so both mouse codes stay clear of the 0 to 14
        /// AreaCode range.
        /// </summary>
        OnMouseUp
    }
}
