namespace SELBETO
{
    /// <summary>
    /// 流程节点模块事件码，NodeControllor 绑定并处理
    /// </summary>
    public static class NodeView
    {
        public const string EXECUTE = "EXECUTE";
    }
}
