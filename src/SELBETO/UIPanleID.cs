/*
 * Holds one string panel ID whose value is its own name.
 */
namespace SELBETO
{
    /// <summary>
    /// 界面面板ID
    /// </summary>
    public static class UIPanleID
    {
        public const string DialogPanel_ePanelID = "DialogPanel_ePanelID";
    }
}
