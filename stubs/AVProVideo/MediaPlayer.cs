// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo). No video is decoded:
// OpenVideoFromFile records the location and path, Control keeps the play/pause/mute/volume state
// it is given, the duration and time stay 0, and no media event is raised.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode
    {
        None = 0,
        LoadFailed = 100,
        DecodeFailed = 200,
    }

    public interface IMediaControl
    {
        bool IsPlaying();
        bool IsPaused();
        bool IsMuted();
        void Play();
        void Pause();
        void Stop();
        void Seek(float timeMs);
        float GetCurrentTimeMs();
        void MuteAudio(bool bMute);
        void SetVolume(float volume);
        void SetPlaybackRate(float rate);
        void CloseVideo();
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    [Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            MetaDataReady,
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Closing,
            Error,
        }
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
            RelativeToProjectFolder,
            RelativeToStreamingAssetsFolder,
            RelativeToDataFolder,
            RelativeToPersistentDataFolder,
        }

        public FileLocation m_VideoLocation = FileLocation.RelativeToStreamingAssetsFolder;
        public string m_VideoPath;
        public float m_Volume = 1f;

        private MediaPlayerEvent events;
        [NonSerialized]
        private Player player;

        /// <summary>
        /// Control and Info are never null here, because the first access creates the player. In
        /// AVPro Video they stay null until the player has been set up.
        /// </summary>
        public IMediaControl Control { get { return Playback; } }
        public IMediaInfo Info { get { return Playback; } }
        public MediaPlayerEvent Events { get { return events ?? (events = new MediaPlayerEvent()); } }

        private Player Playback { get { return player ?? (player = new Player(this)); } }

        /// <summary>True when a path is given; playing starts at once if autoPlay.</summary>
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            m_VideoLocation = location;
            m_VideoPath = path;
            Playback.CloseVideo();
            if (string.IsNullOrEmpty(path))
                return false;
            if (autoPlay)
                Playback.Play();
            return true;
        }

        public void CloseVideo()
        {
            Playback.CloseVideo();
        }

        private class Player : IMediaControl, IMediaInfo
        {
            private readonly MediaPlayer owner;
            private bool playing;
            private bool paused;
            private bool muted;

            public Player(MediaPlayer owner)
            {
                this.owner = owner;
            }

            public bool IsPlaying() { return playing; }
            public bool IsPaused() { return paused; }
            public bool IsMuted() { return muted; }

            public void Play()
            {
                playing = true;
                paused = false;
            }

            public void Pause()
            {
                if (playing)
                {
                    playing = false;
                    paused = true;
                }
            }

            public void Stop()
            {
                playing = false;
                paused = false;
            }

            /// <summary>
            /// Seek and SetPlaybackRate ignore their argument here, while in AVPro Video they move
            /// the playback position and change the speed.
            /// </summary>
            public void Seek(float timeMs) { }
            public float GetCurrentTimeMs() { return 0f; }
            public void MuteAudio(bool bMute) { muted = bMute; }
            public void SetVolume(float volume) { owner.m_Volume = volume; }
            public void SetPlaybackRate(float rate) { }
            public float GetDurationMs() { return 0f; }

            public void CloseVideo()
            {
                playing = false;
                paused = false;
            }
        }
    }
}
