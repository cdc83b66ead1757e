namespace SELBETO.Flow
{
    /// <summary>
    /// 通知码
    /// </summary>
    public class MessageCode
    {
        /// <summary>
        /// 存储界面步骤
        /// </summary>
        [CodeParameter("NONE", 0)]
        public const string NONE = "NONE";
        /// <summary>
        /// 播放提示音，作为区域码派发到节点模块（AreaCode.Node）
        /// </summary>
        public const string PLAY_AUDIO = "2";
    }
}
