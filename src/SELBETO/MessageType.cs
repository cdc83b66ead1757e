/*
 * Event code strings, each equal to its constant's name, so a code sent as literal text matches
 * the constant.
 */
namespace SELBETO
{
    /// <summary>
    /// 消息类型（作为事件码派发）
    /// </summary>
    public static class MessageType
    {
        public const string ShowUI = "ShowUI";
        public const string ShowObject = "ShowObject";
        public const string MeshCollider = "MeshCollider";
        public const string Seclude = "Seclude";
        public const string RequestModel = "RequestModel";
        public const string SetCameraAnim = "SetCameraAnim";
        public const string ChangeText = "ChangeText";
    }
}
