namespace SELBETO
{
    /// <summary>
    /// 模型命令（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public static class ModelCommand
    {
        public const int SHOW_TITLE = 100;
        public const int MODEL_ROTATE = 101;
    }
}
