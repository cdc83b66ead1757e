namespace SELBETO
{
    /// <summary>
    /// 资源目录
    /// </summary>
    public static class RDPath
    {
        /// <summary>
        /// UI扩展包目录，后接语言名
        /// </summary>
        public const string UIExPackage = "UIExPackage/";
    }
}
