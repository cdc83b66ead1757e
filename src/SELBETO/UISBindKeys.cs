namespace SELBETO
{
    /// <summary>
    /// ImageWordViewModel 绑定键，等于 ImageWordViewModel 的字段名
    /// </summary>
    public static class UISBindKeys
    {
        /// <summary>
        /// 标题
        /// </summary>
        public const string ImageWord_Title = "Title";
        /// <summary>
        /// 图文路径
        /// </summary>
        public const string ImageWord_Path = "Path";
    }
}
