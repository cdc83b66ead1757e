namespace SELBETO
{
    /// <summary>
    /// 节点运行状态
    /// </summary>
    public enum NodeState
    {
        /// <summary>
        /// 未运行
        /// </summary>
        None,
        /// <summary>
        /// 执行中
        /// </summary>
        Executing,
        /// <summary>
        /// 等待（暂停）
        /// </summary>
        OnWait,
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Failure,
        /// <summary>
        /// 已结束
        /// </summary>
        Ended
    }
}
