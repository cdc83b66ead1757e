namespace SELBETO
{
    /// <summary>
    /// 固定路径片段
    /// </summary>
    public static class STABLE_PATH
    {
        /// <summary>
        /// StreamingAssets 目录（Application.streamingAssetsPath 的末段）
        /// </summary>
        public const string STREAM_ASSETS_PATH = "StreamingAssets";
        public const string CURRENT_PATH_FILE = "CURRENT_PATH_FILE";
    }
}
