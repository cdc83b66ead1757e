namespace SELBETO
{
    /// <summary>
    /// 界面名，等于界面类的 [CustomUIClass] 名
    /// </summary>
    public static class UINameConst
    {
        public const string MessageBoxWinow = "MessageBoxWinow";
        public const string ImageWordPanel = "ImageWordPanel";
    }
}
