namespace SELBETO
{
    /// <summary>
    /// 信息编辑类型，取 InfoEditorEnumType 的值（与 ModelToolViewModel.infoEditorEnumType 比较）
    /// </summary>
    public static class UIInfoEditorType
    {
        /// <summary>
        /// 模型
        /// </summary>
        public const InfoEditorEnumType IE_MODEL = InfoEditorEnumType.NORMAL;
        /// <summary>
        /// 锚点
        /// </summary>
        public const InfoEditorEnumType IE_HOTPOINT = InfoEditorEnumType.HOTPOINT;
    }
}
