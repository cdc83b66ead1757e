/*
 * Event name strings, each value equal to its identifier; a mistyped literal elsewhere would not
 * match these.
 */
namespace SELBETO
{
    /// <summary>
    /// 事件字符串
    /// </summary>
    public static class EventString
    {
        public const string LoadWindow = "LoadWindow";
        public const string ExePopWindowSucc = "ExePopWindowSucc";
        public const string ClosePopWindowSucc = "ClosePopWindowSucc";
        /// <summary>
        /// 视频路径（HelpWindow 也直接写 "VideoPath"）
        /// </summary>
        public const string VideoPath = "VideoPath";
    }
}
