namespace SELBETO
{
    /// <summary>
    /// 模型扩展信息类型，按名字或序号与配置的 Type 对应
    /// </summary>
    public enum ModelExtensionTypeEnum
    {
    }
}
