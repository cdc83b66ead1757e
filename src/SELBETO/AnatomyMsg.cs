/*
 * Holds one anatomy message name, its value equal to its identifier.
 */
namespace SELBETO
{
    /// <summary>
    /// 解剖消息
    /// </summary>
    public static class AnatomyMsg
    {
        public const string ShowAnatomyPartList = "ShowAnatomyPartList";
    }
}
