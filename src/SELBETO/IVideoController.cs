/*
 * Declares a video controller: playing and pause state, media length, callbacks for time (long)
 * and position (float) changes, and calls to set up, close, open and play a path, seek, pause,
 * play, update and build its panel under a parent.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SELBETO
{
    /// <summary>
    /// 视频播放控制接口
    /// </summary>
    public interface IVideoController
    {
        bool IsPlaying { get; }

        bool IsPause { get; }

        float GetMediaLength { get; }

        UnityAction<long> OnMediaTimeChanged { get; set; }

        UnityAction<float> OnMediaPositionChanged { get; set; }

        void OnInit();

        void OnClose();

        bool OnOpenAndPlay(string _videoPath);

        void OnSeek(float _seekValue);

        void OnPause();

        bool OnPlay();

        void OnUpdate();

        GameObject GetVideoPanel(GameObject _parent);
    }
}
