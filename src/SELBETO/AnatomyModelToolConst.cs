namespace SELBETO
{
    /// <summary>
    /// 模型工具常量
    /// </summary>
    public static class AnatomyModelToolConst
    {
        /// <summary>
        /// 打开界面（作为区域码派发）
        /// </summary>
        public const int OpenWindow = (int)AreaCode.UI;
        /// <summary>
        /// PlayerPrefs 键：扩展信息文件路径
        /// </summary>
        public const string ANATOMY_MODEL_EXTENSION_INFO = "ANATOMY_MODEL_EXTENSION_INFO";
        public const string ModelFolderPath = "ModelFolderPath";
    }
}
