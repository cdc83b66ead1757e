namespace SELBETO
{
    /// <summary>
    /// 等待消息的流程节点接口: NodeManager hands it each message sent under its id.
    /// </summary>
    public interface IMessageNode
    {
        void Excute(object _data = null);
    }
}
