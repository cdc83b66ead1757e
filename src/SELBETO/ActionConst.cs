namespace SELBETO
{
    /// <summary>
    /// 动作事件码
    /// </summary>
    public static class ActionConst
    {
        /// <summary>
        /// Each value equals its constant's name.
        /// </summary>
        public const string SHOW = "SHOW";
        public const string HIDE = "HIDE";
    }
}
