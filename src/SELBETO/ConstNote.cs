/*
 * Holds one note constant, its value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 笔记常量
    /// </summary>
    public static class ConstNote
    {
        public const string ImageFunction_Show = "ImageFunction_Show";
    }
}
