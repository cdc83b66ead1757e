namespace SELBETO
{
    /// <summary>
    /// 重新显示界面: marks a UI manager that can do it; nothing calls through this interface.
    /// </summary>
    public interface IReshowUI
    {
    }
}
