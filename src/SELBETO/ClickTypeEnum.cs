namespace SELBETO
{
    /// <summary>
    /// 模型点击类型
    /// </summary>
    public enum ClickTypeEnum
    {
    }
}
