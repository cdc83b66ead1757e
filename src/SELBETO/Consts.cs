namespace SELBETO
{
    /// <summary>
    /// 界面事件常量：打开界面 = 区域 AreaCode.UI + 事件 UIView.OPEN
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// UI事件区域
        /// </summary>
        public const int I_IVE_UI_EVENT = (int)AreaCode.UI;
        /// <summary>
        /// 打开界面
        /// </summary>
        public const string I_IVE_UI_EVENT_OPEN_WINDOW = UIView.OPEN;
    }
}
