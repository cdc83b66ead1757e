namespace SELBETO
{
    /// <summary>
    /// 基础常量
    /// </summary>
    public static class ConstBase
    {
        /// <summary>
        /// 消息框界面名
        /// </summary>
        public const string MessageBoxWinow_Show = "MessageBoxWinow";
        /// <summary>
        /// 水印图片（Resources 路径）
        /// </summary>
        public const string Watermark_Gizmos = "Watermark_Gizmos";
        /// <summary>
        /// 水印位置占屏幕的比例
        /// </summary>
        public const float WatermarkMulScale = 0.5f;
    }
}
