namespace SELBETO
{
    /// <summary>
    /// 刷新界面: marks a UI manager that can do it; nothing calls through this interface.
    /// </summary>
    public interface IUpdateUI
    {
    }
}
