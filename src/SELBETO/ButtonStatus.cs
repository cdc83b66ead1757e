namespace SELBETO
{
    /// <summary>
    /// 按钮状态（作为区域码派发）
    /// 区域码：ManagerCenter 没有对应模块的区域码从 100 起编号，不与 AreaCode 重合
    /// </summary>
    public enum ButtonStatus
    {
        ShowAnimationPlayButton = 100
    }
}
