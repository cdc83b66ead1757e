/*
 * Child node names. Button_Return and Button_Save hold the same strings as in ButtonName, so
 * either class matches the same nodes.
 */
namespace SELBETO
{
    /// <summary>
    /// 子节点名
    /// </summary>
    public static class ChildrenIndex
    {
        public const string MessageText = "MessageText";
        public const string PhotoEffectPanel = "PhotoEffectPanel";
        public const string Button_Return = "Button_Return";
        public const string Button_Save = "Button_Save";
        public const string Text_Title = "Text_Title";
        public const string Content = "Content";
        public const string ParagraphItem = "ParagraphItem";
        public const string Text_Content = "Text_Content";
        public const string Image_Panel = "Image_Panel";
        /// <summary>
        /// Image and Image_Panel differ, so each matches its own node name.
        /// </summary>
        public const string Image = "Image";
    }
}
