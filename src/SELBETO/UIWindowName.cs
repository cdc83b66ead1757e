namespace SELBETO
{
    /// <summary>
    /// 界面名，等于界面类的 [CustomUIClass] 名
    /// </summary>
    public static class UIWindowName
    {
        /// <summary>
        /// 视频列表界面
        /// </summary>
        public const string VidoeListWindow = "VideoListWindow";
        /// <summary>
        /// 视频播放界面
        /// </summary>
        public const string VideoPlaneWindow = "VideoPlayerWindow";
    }
}
