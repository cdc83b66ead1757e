namespace SELBETO
{
    /// <summary>
    /// 界面名，等于界面类的 [CustomUIClass] 名
    /// </summary>
    public static class UIViewNames
    {
        public const string ResolutionWindow = "ResolutionWindow";
        public const string ThumbListPanel = "ThumbListPanel";
    }
}
