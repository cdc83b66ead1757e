namespace SELBETO.UI
{
    /// <summary>
    /// 弹出类型：UIManager 用它和 UIDisplayType.mUIViewType 比较，所以取 UIViewType 的值
    /// </summary>
    public static class UIPopType
    {
        public const UIViewType Normal = UIViewType.Normal;
        public const UIViewType Fixed = UIViewType.Fixed;
    }
}
