namespace SELBETO
{
    /// <summary>
    /// 消息参数
    /// </summary>
    public static class MsgParam
    {
        /// <summary>
        /// 提示类型
        /// </summary>
        public enum TipType
        {
            Bubble
        }
    }
}
