namespace SELBETO
{
    /// <summary>
    /// 解剖消息类型，消息名取枚举名（ToString）
    /// 同值的名字广播到同一个监听：Forcus→OnForcus，ResetPosition、Reset→AnatomyReset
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
        HideAll,
        DragMove,
        Multiple,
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
        OnMouseUp,
        Forcus = OnForcus,
        ResetPosition = AnatomyReset,
        Reset = AnatomyReset
    }
}
