namespace SELBETO
{
    /// <summary>
    /// 相机模块事件码，CameraControlManager 绑定并处理
    /// LOCK 为 "1"、UNLOCK 为 "0"：NoteController 以 Dispatch(EventName.LOCKCONTROLLER, "1"/"0") 锁定、解锁相机
    /// </summary>
    public static class CameraView
    {
        public const string MOVETO = "MOVETO";
        public const string ACTIVECAM = "ACTIVECAM";
        public const string SWITCHTO = "SWITCHTO";
        public const string INIT = "INIT";
        /// <summary>
        /// 锁定视图
        /// </summary>
        public const string LOCK = "1";
        /// <summary>
        /// 解锁视图
        /// </summary>
        public const string UNLOCK = "0";
        public const string INITCAMDATA = "INITCAMDATA";
        public const string EXECUTE = "EXECUTE";
        public const string CLEAR = "CLEAR";
        public const string CAMLIGHT = "CAMLIGHT";
    }
}
