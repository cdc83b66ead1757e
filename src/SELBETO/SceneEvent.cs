/*
 * Event-code strings for fading in and out, each equal to its name.
 */
namespace SELBETO
{
    /// <summary>
    /// 场景事件（作为事件码派发）
    /// </summary>
    public static class SceneEvent
    {
        public const string FadeIn = "FadeIn";
        public const string FadeOut = "FadeOut";
    }
}
