/*
 * Nested enum naming UI sibling positions; Top is its only member, with value 0.
 */
namespace SELBETO
{
    /// <summary>
    /// 界面层级序号
    /// </summary>
    public static class SiblingIndex
    {
        public enum UINode
        {
            Top
        }
    }
}
