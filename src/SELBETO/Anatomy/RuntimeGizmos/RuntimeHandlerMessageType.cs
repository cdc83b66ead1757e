namespace SELBETO.Anatomy.RuntimeGizmos
{
    /// <summary>
    /// 运行时处理消息类型（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public enum RuntimeHandlerMessageType
    {
        Err = 100
    }
}
