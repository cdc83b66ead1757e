namespace SELBETO
{
    /// <summary>
    /// 模型工具数据表名，等于 ModelLoader 加载时用的表名
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 关系信息
        /// </summary>
        public const string FilePath_ModelRealtaionInfoList = "RelationSaveInfo.txt";
        /// <summary>
        /// 扩展信息
        /// </summary>
        public const string FilePath_ModelExtensionInfoList = "ModelConfigInfo.txt";
    }
}
