namespace SELBETO
{
    /// <summary>
    /// 客户端事件
    /// </summary>
    public static class __ClientEvents
    {
        /// <summary>
        /// 安全事件（作为区域码派发）
        /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
        /// </summary>
        public static class SaftyEvent
        {
            /// <summary>
            /// 在其他位置加载界面
            /// </summary>
            public const int LoadUIElsePostion = 100;
        }
    }
}
