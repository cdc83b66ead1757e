/*
 * Holds one data tag, its value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 数据标签（作为事件码派发）
    /// </summary>
    public static class DataTag
    {
        public const string CHANGE_WINDOW = "CHANGE_WINDOW";
    }
}
