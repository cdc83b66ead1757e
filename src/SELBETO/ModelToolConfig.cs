namespace SELBETO
{
    /// <summary>
    /// 模型工具配置
    /// </summary>
    public static class ModelToolConfig
    {
        /// <summary>
        /// 显示数据按钮
        /// </summary>
        public const bool ShowData = false;
    }
}
