/*
 * Holds one message name, its value equal to its identifier.
 */
namespace SELBETO.Common
{
    /// <summary>
    /// 消息名
    /// </summary>
    public static class Messages
    {
        public const string MSG_CAMERA_INFO_CAMERA_DATA = "MSG_CAMERA_INFO_CAMERA_DATA";
    }
}
