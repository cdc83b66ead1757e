/*
 * Holds one hot area control key, its value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 热区控制常量
    /// </summary>
    public static class HotAreaControlConst
    {
        public const string FullScreen_ShowOnlyPress = "FullScreen_ShowOnlyPress";
    }
}
