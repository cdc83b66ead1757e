namespace SELBETO
{
    /// <summary>
    /// 全局游戏事件（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class GameEvent
    {
        public const int DisableBurningScope = 100;
        public const int EnableBurningScope = 101;
        public const int ModifyResolution = 102;
        public const int PlayVideo = 103;
    }
}
