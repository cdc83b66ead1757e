/*
 * Panel name strings; the value for the 301 entry drops the numeric suffix its constant name
 * carries, while 303 and 305 keep it.
 */
namespace SELBETO
{
    /// <summary>
    /// 模型信息编辑界面名
    /// </summary>
    public static class ModelInfoEditor
    {
        /// <summary>
        /// 关系信息列表界面
        /// </summary>
        public const string ModelReleationInfoListPanel_301 = "ModelReleationInfoListPanel";
        public const string ModelInfoToolView_303 = "ModelInfoToolView_303";
        public const string ModelEditorInfo_305 = "ModelEditorInfo_305";
    }
}
