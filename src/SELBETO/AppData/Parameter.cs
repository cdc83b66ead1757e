namespace SELBETO.AppData
{
    /// <summary>
    /// 应用参数
    /// </summary>
    public static class Parameter
    {
        /// <summary>
        /// 解剖模型初始相机距离的附加值
        /// </summary>
        public const float AnatomyInitDis = 0f;
    }
}
