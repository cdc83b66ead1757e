/*
 * Panel types for views; the seventeen members take default values 0 to 16 in order, with Normal
 * as 0 and Fixed as 1. Names that differ only in case, such as PopUp and Popup, are separate
 * values.
 */
namespace SELBETO.UI
{
    /// <summary>
    /// UI面板类型（决定界面挂在哪个根节点下）
    /// UIManager 只区分 Normal、Fixed，其余类型都挂在弹出层
    /// </summary>
    public enum UIViewType
    {
        Normal,
        Fixed,
        PopUp,
        Popup,
        WINDOW,
        WinDow,
        Middle,
        Full,
        FullScreen,
        NormalScreen,
        NormalSystemUI,
        SingleUI_RemoveStack_CloseAll,
        UIViewVideo,
        DynamicUIView,
        OtherView,
        ToolBarPanel,
        RenameView
    }
}
