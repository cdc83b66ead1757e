namespace SELBETO
{
    /// <summary>
    /// 模型资源列表
    /// </summary>
    public static class ModelResInfoList
    {
        /// <summary>
        /// 表名（读取 路径 + 表名 + ".dat"）
        /// </summary>
        public const string TABLENAME = "ModelResInfoList";
    }
}
