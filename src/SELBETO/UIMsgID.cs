namespace SELBETO
{
    /// <summary>
    /// 上下文键
    /// </summary>
    public static class UIMsgID
    {
        /// <summary>
        /// 树形菜单控制器（Constant.MENULISTCONTEXT 读取同一个键）
        /// </summary>
        public const string TreeMenuController = "TreeMenuController";
    }
}
