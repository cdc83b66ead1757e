namespace SELBETO.UI
{
    /// <summary>
    /// UI显示模式
    /// UIManager 只处理 Normal、NeedBack、NoNeedBack，VRUIManager 只处理 Normal、NeedBack
    /// </summary>
    public enum UIViewMode
    {
        /// <summary>
        /// 一层层显示
        /// </summary>
        Normal,
        /// <summary>
        /// 纵向栈，有过渡
        /// </summary>
        NeedBack,
        /// <summary>
        /// 横向栈，无过渡
        /// </summary>
        NoNeedBack,
        NORMAL,
        /// <summary>
        /// 静态，即一层层显示（UIDisplayType 的默认模式）
        /// </summary>
        STATIC = Normal,
        Simple = NORMAL + 2,
        PopUp,
        FullScreen,
        SingleView,
        MultiView,
        DoubleView,
        DoubleSided,
        ONLY_THIS,
        HideOther,
        NoHideOther,
        ReverseChange,
        ColorTransparent,
        AdditiveInstantiate,
        SequenceInstantiate,
        SingleInstantiate,
        UIViewModeNone
    }
}
