/*
 * Holds the audio language menu name as a string constant.
 */
namespace SELBETO
{
    /// <summary>
    /// 语言菜单类型
    /// </summary>
    public static class LanguageMenu
    {
        public const string LANGUAGE_AUDIO = "LANGUAGE_AUDIO";
    }
}
