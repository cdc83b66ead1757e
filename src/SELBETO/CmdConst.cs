namespace SELBETO
{
    /// <summary>
    /// 命令码（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class CmdConst
    {
        public const int CMD_UI = 100;
    }
}
