namespace SELBETO
{
    /// <summary>
    /// 压缩工具界面名，等于界面类的 [CustomUIClass] 名
    /// </summary>
    public static class UIEnum
    {
        /// <summary>
        /// 压缩包命名界面
        /// </summary>
        public const string ZipCompressWindow = "ZipCompressWindow";
        /// <summary>
        /// 压缩工具界面
        /// </summary>
        public const string ZipUIView = "ViewZipModelWindow";
        /// <summary>
        /// 确认框：文本为数据，确认回调为显示完成回调
        /// </summary>
        public const string Confirm = "MessageBoxWinow";
    }
}
