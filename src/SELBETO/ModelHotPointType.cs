namespace SELBETO
{
    /// <summary>
    /// 模型锚点类型，按名字（ToString）查找
    /// </summary>
    public enum ModelHotPointType
    {
        MARKPOINT
    }
}
