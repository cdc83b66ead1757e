/*
 * Button node names. Button_Return and Btn_Return are distinct strings, so they match different
 * node names.
 */
namespace SELBETO
{
    /// <summary>
    /// 按钮节点名
    /// </summary>
    public static class ButtonName
    {
        public const string Button_Return = "Button_Return";
        public const string Button_Save = "Button_Save";
        public const string Button_Close = "Button_Close";
        public const string Button_Confirm = "Button_Confirm";
        public const string Btn_Return = "Btn_Return";
    }
}
