namespace SELBETO
{
    /// <summary>
    /// 消息常量（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class MsgConst
    {
        public const int ShowMsgWindow = 100;
        public const int ShowMsg = 101;
    }
}
