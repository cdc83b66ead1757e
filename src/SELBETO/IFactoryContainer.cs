namespace SELBETO
{
    /// <summary>
    /// 工厂容器接口; nothing calls through this interface.
    /// </summary>
    public interface IFactoryContainer
    {
    }
}
