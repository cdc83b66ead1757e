namespace SELBETO
{
    /// <summary>
    /// 加载消息
    /// </summary>
    public enum LoadMsg
    {
        TREEMENULOAD_SHOW,
        TREEMENULOAD_HIDE
    }
}
