namespace SELBETO
{
    /// <summary>
    /// 模型工具界面名，等于界面类的 [CustomUIClass] 名
    /// </summary>
    public static class UIViewConst
    {
        /// <summary>
        /// 新增扩展信息
        /// </summary>
        public const string ModelToolInfoAdd = "ModelToolInfoAddWindow";
        /// <summary>
        /// 编辑扩展信息
        /// </summary>
        public const string ModelToolInfoWindow = "ModelToolInfoEditorWindow";
        public const string ModelToolEditor = "ModelToolEditor";
    }
}
