namespace SELBETO
{
    /// <summary>
    /// 事件名（作为区域码派发）
    /// </summary>
    public static class EventName
    {
        /// <summary>
        /// 玩家和相机的操作锁定：派发到相机模块，事件码 CameraView.LOCK/UNLOCK
        /// </summary>
        public const int LOCKCONTROLLER = (int)AreaCode.CAMERA;
    }
}
