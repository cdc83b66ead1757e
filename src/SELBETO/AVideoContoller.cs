/*
 * Wraps an AVPro Video MediaPlayer behind IVideoController. GetVideoPanel builds the UI panel and
 * picks up its player, and OnInit hooks the player's events. Commands such as OnOpenAndPlay,
 * OnSeek and OnPause are forwarded to the player's Control. OnUpdate, when polled, pushes the
 * playback position and time to the registered callbacks. Player events are translated into the
 * opening, playing and stopped callbacks. OnClose detaches the listeners and closes the video, and
 * most commands do nothing when no player is assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using RenderHeads.Media.AVProVideo;

namespace SELBETO
{
    /// <summary>
    ///PMPH视频播放类
    ///关于如何使用AVPro插件库移步这里：http://renderheads.com/washington-2017-unity-workshop/
    /// </summary>
    public class AVideoContoller : IVideoController
    {
        private string mVideoPath;
        /// <summary>
        /// The AVPro player every command is forwarded to; it is null until assigned through the
        /// MediaPlayer property or GetVideoPanel.
        /// </summary>
        private MediaPlayer mMediaPlayer;


        /// <summary>
        /// 视频时间改变时后调用函数
        /// </summary>
        private UnityAction<long> mOnMediaTimeChanged;

        /// <summary>
        /// 改变播放进度时调用函数
        /// </summary>
        private UnityAction<float> mOnMediaPositionChanged;


        /// <summary>
        /// 视频加载中
        /// </summary>
        private UnityAction mOnMediaOpening;

        /// <summary>
        /// 视频播放中
        /// </summary>
        private UnityAction mOnMediaPlaying;

        /// <summary>
        /// 视频停止，播放完时
        /// </summary>
        private UnityAction mOnMediaStoped;

        /// <summary>
        /// 视频路径
        /// </summary>
        public string VideoPath
        {
            get => mVideoPath;
            set => mVideoPath = value;
        }

        public object MediaPlayer
        {
            get => mMediaPlayer;
            // Anything that is not an AVPro MediaPlayer is stored as null, which turns the guarded
            // commands into no-ops.
            set => mMediaPlayer = value as MediaPlayer;
        }

        /// <summary>
        /// IsPlaying and IsPause read the player's Control directly, so a player must be assigned
        /// before they are read.
        /// </summary>
        public bool IsPlaying => mMediaPlayer.Control.IsPlaying();

        public bool IsPause => mMediaPlayer.Control.IsPaused();

        public UnityAction<long> OnMediaTimeChanged
        {
            get => mOnMediaTimeChanged;
            set => mOnMediaTimeChanged = value;
        }

        public float GetMediaLength
        {
            get
            {
                // Returns the duration in milliseconds, or 0 when no player is assigned.
                if (mMediaPlayer != null)
                {
                    return mMediaPlayer.Info.GetDurationMs();
                }

                return 0;
            }
        }

        public UnityAction<float> OnMediaPositionChanged
        {
            get => mOnMediaPositionChanged;
            set => mOnMediaPositionChanged = value;
        }

        public UnityAction OnMediaOpening
        {
            get => mOnMediaOpening;
            set => mOnMediaOpening = value;
        }

        public UnityAction OnMediaPlaying
        {
            get => mOnMediaPlaying;
            set => mOnMediaPlaying = value;
        }

        public UnityAction OnMediaStoped
        {
            get => mOnMediaStoped;
            set => mOnMediaStoped = value;
        }

        public float Volume
        {
            // Reads the player's stored m_Volume field, while the setter goes through
            // Control.SetVolume.
            get => mMediaPlayer.m_Volume;
            set => SetVolume(value);
        }

        public bool Mute
        {
            get => mMediaPlayer.Control.IsMuted();
            set => OnMute(value);
        }

        void AddListeners()
        {
            if (mMediaPlayer == null)
            {
                Debug.LogError(SelbetoGameManager.DebugBypassAllResourece);
                return;
            }

            // Routes every AVPro event to OnVideoEvent, which turns them into this class's
            // callbacks.
            mMediaPlayer.Events.AddListener(OnVideoEvent);
        }

        void RemoveListeners()
        {
            if (mMediaPlayer == null)
            {
                Debug.LogError(SelbetoGameManager.DebugBypassAllResourece);
                return;
            }

            // Clears all listeners on the player's event, including any added by other code, not
            // only OnVideoEvent.
            mMediaPlayer.Events.RemoveAllListeners();
        }

        public void OnInit()
        {
            AddListeners();
        }

        public void OnClose()
        {
            // Listeners are removed first, then the video is closed if a player exists; a missing
            // player only logs an error in RemoveListeners.
            RemoveListeners();
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Control.CloseVideo();
            }
        }

        /// <summary>
        /// 打开视频路径并播放视频
        /// </summary>
        /// <param name="_videoPath"></param>
        /// <returns></returns>
        public bool OnOpenAndPlay(string _videoPath)
        {
            if (mMediaPlayer == null)
            {
                Debug.LogError(SelbetoGameManager.DebugBypassAllResourece);
                return false;
            }

            // A null or empty path closes whatever is open and reports failure instead of opening
            // anything.
            if (string.IsNullOrEmpty(_videoPath))
            {
                mMediaPlayer.CloseVideo();
                return false;
            }

            mMediaPlayer.m_VideoPath = _videoPath;
            // The path is treated as an absolute file path or URL; the final true makes the open
            // start playback automatically, and its success value is returned.
            mMediaPlayer.m_VideoLocation = RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL;
            return mMediaPlayer.OpenVideoFromFile(mMediaPlayer.m_VideoLocation, mMediaPlayer.m_VideoPath, true);
        }

        /// <summary>
        /// 拖动视频
        /// </summary>
        /// <param name="_seekValue"></param>
        /// <returns></returns>
        public void OnSeek(float _seekValue)
        {
            if (mMediaPlayer != null)
            {
                // The seek value is a 0..1 fraction of the duration: 0.25 of a 120000 ms video
                // seeks to 30000 ms.
                mMediaPlayer.Control.Seek(_seekValue * mMediaPlayer.Info.GetDurationMs());
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void OnPause()
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Control.Pause();
            }
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <returns></returns>
        public bool OnPlay()
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Control.Play();
                return true;
            }

            return false;
        }

        public void OnStop()
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Control.Stop();
            }
        }

        public void OnMute(bool _isOn)
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Control.MuteAudio(_isOn);
            }
        }

        public void SetVolume(float _volume)
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Control.SetVolume(_volume);
            }
        }

        void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
        {
            switch (et)
            {
                case MediaPlayerEvent.EventType.ReadyToPlay:
                    break;
                case MediaPlayerEvent.EventType.Started:
                    // Started maps to the opening callback, FirstFrameReady to playing and
                    // FinishedPlaying to stopped; ReadyToPlay and every other event are ignored.
                    mOnMediaOpening?.Invoke();
                    break;
                case MediaPlayerEvent.EventType.FirstFrameReady:
                    mOnMediaPlaying?.Invoke();
                    break;
                case MediaPlayerEvent.EventType.FinishedPlaying:
                    mOnMediaStoped?.Invoke();
                    break;
            }
        }

        public void OnUpdate()
        {
            // Unity's object test also treats a destroyed player as absent.
            if (mMediaPlayer)
            {
                if (mMediaPlayer.Info != null)
                {
                    // The positive-duration check keeps the division below from running before any
                    // media is loaded.
                    if (mMediaPlayer.Info.GetDurationMs() > 0)
                    {
                        long currentTime = (long) mMediaPlayer.Control.GetCurrentTimeMs();

                        // Position is the elapsed fraction: 30000 ms into a 60000 ms video gives
                        // 0.5, the same scale OnSeek takes.
                        float time = currentTime / mMediaPlayer.Info.GetDurationMs();
                        
                        mOnMediaPositionChanged?.Invoke(time);

                        // The position callback fires before the time callback, which receives the
                        // current time truncated to whole milliseconds.
                        if (OnMediaTimeChanged != null)
                        {
                            OnMediaTimeChanged(currentTime);
                        }
                    }
                }
            }
        }

        public void OnRelease()
        {
            
        }

        public GameObject GetVideoPanel(GameObject _parent)
        {
            // Loads the panel prefab from Resources, parents it under _parent with zero offset and
            // unit scale, and zeroes sizeDelta so its size comes only from its anchors.
            var videoPanel = Object.Instantiate(Resources.Load<GameObject>("Video/VideoPanel"));
            videoPanel.transform.parent = _parent.transform;
            videoPanel.transform.localPosition = Vector3.zero;
            videoPanel.transform.localScale = Vector3.one;
            videoPanel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            // As first sibling it is drawn behind the parent's other UI children.
            videoPanel.transform.SetAsFirstSibling();

            // The lookup runs after parenting, so it also searches the new panel; the first
            // IVideoPlayer in _parent's hierarchy supplies the player, and if none is found the
            // call throws.
            MediaPlayer = _parent.GetComponentInChildren<IVideoPlayer>().GetMediaPlayer();
            return videoPanel;
        }

        public void SetRate(float _rate)
        {
            // Unlike the other commands this has no null check, so a player must already be
            // assigned.
            mMediaPlayer.Control.SetPlaybackRate(_rate);
        }
    }
}
