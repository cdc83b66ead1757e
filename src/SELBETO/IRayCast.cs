namespace SELBETO
{
    /// <summary>
    /// 射线检测接口; nothing calls through this interface.
    /// </summary>
    public interface IRayCast
    {
    }
}
