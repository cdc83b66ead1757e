namespace SELBETO
{
    /// <summary>
    /// 模型数据表名，等于 ModelLoader 加载时用的表名
    /// </summary>
    public static class AnatomyConfig
    {
        /// <summary>
        /// 锚点
        /// </summary>
        public const string HOTPOINT = "HotPointList.txt";
        /// <summary>
        /// 扩展面板信息
        /// </summary>
        public const string MODELEXTENSION = "ModelConfigInfo.txt";
        /// <summary>
        /// 链接信息
        /// </summary>
        public const string MODELLINK = "ModelLinkInfo.txt";
        /// <summary>
        /// 关系信息
        /// </summary>
        public const string MODELRELATION = "RelationSaveInfo.txt";
        /// <summary>
        /// 树形菜单
        /// </summary>
        public const string TREEMENUDATALIST = "TreeMenuData.txt";
        /// <summary>
        /// 标注样式
        /// </summary>
        public const string MARKSTYLEDATALIST = "MarkStyle.txt";
    }
}
