namespace SELBETO.Common
{
    /// <summary>
    /// 消息类型（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class MessageTypes
    {
        public const int MSG_CAMERA_INFO = 100;
    }
}
