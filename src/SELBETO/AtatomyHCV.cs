namespace SELBETO
{
    /// <summary>
    /// 解剖资源路径
    /// </summary>
    public static class AtatomyHCV
    {
        /// <summary>
        /// 基础文件列表（StreamingAssets 下）
        /// </summary>
        public const string BaseFilePath = "/BaseFilePath";
    }
}
