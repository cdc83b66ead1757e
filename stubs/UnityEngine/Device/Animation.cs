// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, Animator and AnimatorStateInfo:
// no animation data is loaded, so an Animation has no clips (an unknown name gives a null state and
// Play gives false, as in Unity) and an Animator has no controller (its state info is the default).
using System.Collections.Generic;

namespace UnityEngine
{
    public class TrackedReference
    {
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; }
        public string name { get; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length => clip != null ? clip.length : 0f;

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        // Clips have no frames here, so a played one is over at once.
        public bool isPlaying => false;

        public AnimationState this[string name] => m_States.Find(s => s.name == name);

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var s in m_States) { s.enabled = false; s.time = 0f; }
        }

        public void Sample() { }
    }

    public class Animator : Behaviour
    {
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);

        public void SetTrigger(string name) { }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime => 0f;

        public bool IsName(string name) => false;
    }
}
