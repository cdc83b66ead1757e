namespace SELBETO
{
    /// <summary>
    /// 视频播放器接口: hands out the player object it wraps.
    /// </summary>
    public interface IVideoPlayer
    {
        object GetMediaPlayer();
    }
}
