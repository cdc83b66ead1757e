namespace SELBETO
{
    /// <summary>
    /// 接口类工具
    /// </summary>
    public static class InterfaceClassTool
    {
        /// <summary>
        /// 接口类（作为区域码派发）
        /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
        /// </summary>
        public enum EnumInterfaceClass
        {
            NodeInterface = 100
        }
    }
}
