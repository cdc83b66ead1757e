/*
 * Holds the AVPro MediaPlayer for a video panel and hands it out through IVideoPlayer.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;

namespace SELBETO
{
    /// <summary>
    ///PMPH视频播放器
    ///关于如何使用AVPro插件库移步这里：http://renderheads.com/washington-2017-unity-workshop/
    /// </summary>
    public class AVideoPlayer : MonoBehaviour, IVideoPlayer
    {
        public MediaPlayer MediaPlayer;

        public object GetMediaPlayer()
        {
            if (MediaPlayer == null)
            {
                // When the field is empty, the first MediaPlayer on this object or its children is
                // found once and cached.
                MediaPlayer = GetComponentInChildren<MediaPlayer>();
            }

            return MediaPlayer;
        }
    }

}
