/*
 * Holds one string key whose value is its own name.
 */
namespace SELBETO
{
    /// <summary>
    /// 游戏管理常量
    /// </summary>
    public static class SelbetoGameManager
    {
        public const string DebugBypassAllResourece = "DebugBypassAllResourece";
    }
}
