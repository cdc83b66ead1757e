/*
 * Playback state lives in bindable properties, with AnimSeekValue reporting progress out and
 * AnimInvertSeekValue carrying a drag seek in, both 0-1. The command fields are plain Action
 * delegates that stay null until assigned.
 */
namespace SELBETO.Anatomy
{
    using System;

    /// <summary>
    /// 动画播放的共享状态：播放面板发出播放/暂停/停止/重置，动画控制器执行并回报进度
    /// </summary>
    public class AnimationViewModel : ViewModelBase
    {
        /// <summary>
        /// 是否正在播放
        /// </summary>
        public BindableProperty<bool> IsAnimationPlay = new BindableProperty<bool>();

        /// <summary>
        /// 播放进度 0-1
        /// </summary>
        public BindableProperty<float> AnimSeekValue = new BindableProperty<float>();

        /// <summary>
        /// 拖动进度条设置的进度 0-1
        /// </summary>
        public BindableProperty<float> AnimInvertSeekValue = new BindableProperty<float>();

        /// <summary>
        /// 动画长度
        /// </summary>
        public BindableProperty<float> OnAnimationLength = new BindableProperty<float>();

        /// <summary>
        /// 当前模型的动画列表
        /// </summary>
        public AnimationListInfo AnimListInfo;

        /// <summary>
        /// Nothing here assigns a handler, so call it as Play?.Invoke().
        /// </summary>
        public Action Play;

        public Action Pause;

        public Action Stop;

        /// <summary>
        /// Assigning with = replaces any earlier handler, while += adds another.
        /// </summary>
        public Action Reset;

        /// <summary>
        /// 选择动画片段（片段名）
        /// </summary>
        public Action<string> OnSetAnimClipName;
    }
}
