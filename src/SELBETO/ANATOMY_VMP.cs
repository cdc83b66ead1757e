namespace SELBETO
{
    /// <summary>
    /// AnatomyViewModel 绑定键，等于 AnatomyViewModel 的字段名
    /// </summary>
    public static class ANATOMY_VMP
    {
        /// <summary>
        /// 动画按钮可用（bool）
        /// </summary>
        public const string SYSTEMMODELON = "EnableAnim";
        /// <summary>
        /// 系统工具数量（int）
        /// </summary>
        public const string SYSTEMTOOLCOUNT = "systemToolCount";
        /// <summary>
        /// 选中物体数量（int）
        /// </summary>
        public const string SELECTEDOBJLENGTH = "CurrentSelectedCount";
    }
}
