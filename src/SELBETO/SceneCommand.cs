/*
 * String command names for scene-level requests, each constant's value equal to its own name.
 */
namespace SELBETO
{
    /// <summary>
    /// 场景命令
    /// </summary>
    public static class SceneCommand
    {
        public const string WindowAssetBundleManager = "WindowAssetBundleManager";
        public const string WindowAnatomySearch = "WindowAnatomySearch";
    }
}
