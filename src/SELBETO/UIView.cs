namespace SELBETO
{
    /// <summary>
    /// UI 模块事件码，UIControlManager 绑定并处理
    /// OPEN 为 "1"：各界面以 Dispatch(AreaCode.UI, "1"/1, 界面名+数据) 打开界面
    /// </summary>
    public static class UIView
    {
        /// <summary>
        /// 打开界面
        /// </summary>
        public const string OPEN = "1";
        public const string CLOSE = "CLOSE";
        public const string UPDATE = "UPDATE";
        public const string RELEASE = "RELEASE";
        public const string INITDATA = "INITDATA";
        public const string UILAYER = "UILAYER";
        public const string OPEN3D = "OPEN3D";
        public const string CLOSE3D = "CLOSE3D";
        public const string UPDATE3D = "UPDATE3D";
        public const string INITDATA3D = "INITDATA3D";
    }
}
