/*
 * Static lookup from a text key, such as a ResData constant, to a string.
 */
namespace SELBETO
{
    /// <summary>
    /// 资源文字解码（代码隐藏的文字）
    /// 解码表不在工程中，这里不解码，也不以明文代替：总是返回空字符串
    /// </summary>
    public static class ResCoder
    {
        public static string Decode(string key)
        {
            return string.Empty;
        }
    }
}
