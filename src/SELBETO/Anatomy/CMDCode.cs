namespace SELBETO.Anatomy
{
    /// <summary>
    /// 解剖命令码（作为事件码派发）
    /// </summary>
    public static class CMDCode
    {
        /// <summary>
        /// Each value equals its constant's name, so the code can be dispatched and logged as it
        /// is.
        /// </summary>
        public const string CMD_ACTIVE_ALL_LAYER_NODE = "CMD_ACTIVE_ALL_LAYER_NODE";
        public const string CMD_EDIT_CAN_REAYCAST = "CMD_EDIT_CAN_REAYCAST";
    }
}
