/*
 * Holds one configuration key, its value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 配置路径常量
    /// </summary>
    public static class ConfigPATH
    {
        public const string UNOTIME_LONGNAME = "UNOTIME_LONGNAME";
    }
}
