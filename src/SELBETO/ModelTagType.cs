namespace SELBETO
{
    /// <summary>
    /// 模型标签类型
    /// </summary>
    public enum ModelTagType
    {
    }
}
