namespace SELBETO.UI
{
    /// <summary>
    /// UI隐藏方式
    /// 0 为未设置：UIDisplayType 不给 mUIHideType 赋值，界面不会被自动关闭
    /// </summary>
    public enum UIHideType
    {
        /// <summary>
        /// 显示 Normal 界面时关闭此界面
        /// </summary>
        PopHorizontalStackToThrough = 1
    }
}
