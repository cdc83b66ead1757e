namespace SELBETO
{
    /// <summary>
    /// 视图命令
    /// </summary>
    public enum ViewOrder
    {
        ShowView
    }
}
