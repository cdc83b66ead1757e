namespace SELBETO
{
    /// <summary>
    /// 全局常量
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// UI 事件
        /// </summary>
        public static class UI
        {
            /// <summary>
            /// 打开界面（UIControlManager 的 UIView.OPEN）
            /// </summary>
            public const string OPEN_WINDOW = UIView.OPEN;
        }

        /// <summary>
        /// 平台打包界面名，等于界面类的 [CustomUIClass] 名
        /// </summary>
        public static class Platform
        {
            /// <summary>
            /// 模型不合法提示：消息框
            /// </summary>
            public const string PLATFORM_MODEL_ILLEGAL = "MessageBoxWinow";
        }

        /// <summary>
        /// 解剖数据界面名，等于界面类的 [CustomUIClass] 名
        /// </summary>
        public static class AnatomyData
        {
            /// <summary>
            /// 压缩包命名界面（数据为压缩包文件名）
            /// </summary>
            public const string OPEN_MODELZIP = "ZipCompressWindow";
            /// <summary>
            /// 信息确认框：文本为数据，确认回调为显示完成回调
            /// </summary>
            public const string OPEN_INFORMATION_BOX = "MessageBoxWinow";
        }
    }
}
