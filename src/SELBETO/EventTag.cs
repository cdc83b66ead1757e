namespace SELBETO
{
    /// <summary>
    /// 事件标签（作为事件码派发）
    /// </summary>
    public static class EventTag
    {
        /// <summary>
        /// 全局（HelpWindow 也直接写 "Global"）
        /// </summary>
        public const string Global = "Global";
    }
}
