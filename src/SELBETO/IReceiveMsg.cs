namespace SELBETO
{
    /// <summary>
    /// 接收宿主消息的接口; nothing calls through this interface.
    /// </summary>
    public interface IReceiveMsg
    {
    }
}
