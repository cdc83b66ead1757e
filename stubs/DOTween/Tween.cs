// Stand-in for DOTween's core (DG.Tweening: Tween, Tweener, TweenCallback, RotateMode, DOTween.To/ToAlpha,
// DOVirtual.Float, OnComplete/SetEase, Kill, and the Core delegates DOGetter/DOSetter): tweens run over Unity's
// simulated time, driven each frame by a hidden component on a DontDestroyOnLoad GameObject made with the first
// tween; a finished tween leaves the end value and calls OnComplete; Kill(true) completes first.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease easeType = DOTween.defaultEaseType;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool started;
        internal bool completed;

        // 首次更新时取起始值，返回按进度(已缓动)写值的方法
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tween(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        private bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        private void Startup()
        {
            if (started)
                return;
            started = true;
            apply = startup();
        }

        // 前进 dt 秒；返回 false 表示补间已结束
        internal bool Advance(float dt)
        {
            if (!active)
                return false;
            if (TargetDestroyed())
            {
                active = false;
                return false;
            }
            try
            {
                Startup();
                elapsed += dt;
                if (elapsed >= duration)
                {
                    Complete();
                    return false;
                }
                apply(EaseUtil.Evaluate(easeType, elapsed / duration));
            }
            catch (Exception e)
            {
                // DOTween's safe mode: a failing tween is killed with a warning and the others go on.
                Debug.LogWarning("DOTween: a tween was killed by an error: " + e);
                active = false;
                return false;
            }
            return true;
        }

        // 跳到终值并触发 OnComplete
        internal void Complete()
        {
            if (completed || !active)
                return;
            Startup();
            elapsed = duration;
            apply(1f);
            completed = true;
            active = false;
            if (onComplete == null)
                return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error in OnComplete was caught: " + e);
            }
        }

        internal void Kill(bool complete)
        {
            if (!active)
                return;
            if (complete)
                Complete();
            active = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }

    internal sealed class SimpleTweener : Tweener
    {
        internal SimpleTweener(object target, float duration, Func<Action<float>> startup) : base(target, duration, startup) { }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        internal static Tweener Add(object target, float duration, Func<Action<float>> startup)
        {
            if (driver == null)
            {
                // 驱动对象没了(场景被整个清掉)，旧补间随之作废
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            Tweener t = new SimpleTweener(target, duration, startup);
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.Advance(dt))
                    tweens.Remove(t);
            }
        }

        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    tweens.Remove(t);
                    count++;
                }
            }
            return count;
        }
    }

    public class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(null, duration, () =>
            {
                float start = getter();
                return t => setter(start + (endValue - start) * t);
            });
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenManager.Add(null, duration, () =>
            {
                Color start = getter();
                return t =>
                {
                    Color c = start;
                    c.a = start.a + (endValue - start.a) * t;
                    setter(c);
                };
            });
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return TweenManager.Add(null, duration, () => t => onVirtualUpdate(from + (to - from) * t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
                t.easeType = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            t.Kill(complete);
            TweenManager.tweens.Remove(t);
        }
    }
}
