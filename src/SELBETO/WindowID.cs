namespace SELBETO
{
    /// <summary>
    /// 界面名，等于界面类的 [CustomUIClass] 名
    /// </summary>
    public static class WindowID
    {
        public const string PlarformZipWindow = "PlarformZipWindow";
    }
}
