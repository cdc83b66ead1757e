namespace SELBETO
{
    /// <summary>
    /// 登录模型接口: the service LogonModel is registered under.
    /// </summary>
    public interface ILongonModel
    {
    }
}
