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
    }
}
