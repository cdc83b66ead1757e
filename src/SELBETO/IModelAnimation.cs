namespace SELBETO
{
    /// <summary>
    /// 模型动画接口; nothing calls through this interface.
    /// </summary>
    public interface IModelAnimation
    {
    }
}
