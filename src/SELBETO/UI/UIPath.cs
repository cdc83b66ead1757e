/*
 * Window-name strings; two values match their constant names, while
 * ModelInfoEditorSelectLoadFileWindow holds a name ending in Panel.
 */
namespace SELBETO.UI
{
    /// <summary>
    /// 窗口名，与各窗口的 CustomUIClass 名一致
    /// </summary>
    public static class UIPath
    {
        public const string AskDeletWindow = "AskDeletWindow";
        public const string ConfigFileNameWindow = "ConfigFileNameWindow";
        public const string ModelInfoEditorSelectLoadFileWindow = "ModelInfoEditorSelectLoadFilePanel";
    }
}
