namespace SELBETO.Common
{
    /// <summary>
    /// 静态常量
    /// </summary>
    public static class StaticConstantManager
    {
        /// <summary>
        /// 场景名
        /// </summary>
        public const string TAB_SCENE = "TAB_SCENE";
    }
}
