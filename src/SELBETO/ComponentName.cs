/*
 * Holds two component node names, each value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 组件节点名
    /// </summary>
    public static class ComponentName
    {
        public const string btn_thumb = "btn_thumb";
        public const string btn_back = "btn_back";
    }
}
