/*
 * Holds string event codes whose values equal their names.
 */
namespace SELBETO
{
    /// <summary>
    /// 事件码
    /// </summary>
    public static class EventCode
    {
        public const string ShowVideo = "ShowVideo";
    }
}
