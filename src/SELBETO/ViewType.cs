namespace SELBETO
{
    /// <summary>
    /// 视图类型（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class ViewType
    {
        public const int MANAGER = 100;
        public const int MODEL = 101;
    }
}
