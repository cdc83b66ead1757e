// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions: DOMove, DORotate, DOLocalRotate,
// DOScale, DOKill; ShortcutExtensions46: DOAnchorPos, DOAnchorPosY, DOFade on CanvasGroup and Image): each tweens
// its target's value from where it stands at the tween's start to the end value.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping)
        {
            return new Vector3(Snap(a.x + (b.x - a.x) * t, snapping), Snap(a.y + (b.y - a.y) * t, snapping), Snap(a.z + (b.z - a.z) * t, snapping));
        }

        private static float WrapAngle(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f;
            else if (a < -180f) a += 360f;
            return a;
        }

        // 旋转：Fast 走最短路径，WorldAxisAdd/LocalAxisAdd 在起始朝向上叠加 endValue
        private static Action<float> Rotation(Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, RotateMode mode)
        {
            Quaternion start = get();
            switch (mode)
            {
                case RotateMode.WorldAxisAdd:
                    return t => set(Quaternion.Euler(endValue * t) * start);
                case RotateMode.LocalAxisAdd:
                    return t => set(start * Quaternion.Euler(endValue * t));
                default:
                    Vector3 from = start.eulerAngles;
                    Vector3 change = endValue - from;
                    if (mode == RotateMode.Fast)
                        change = new Vector3(WrapAngle(change.x), WrapAngle(change.y), WrapAngle(change.z));
                    return t => set(t >= 1f ? Quaternion.Euler(endValue) : Quaternion.Euler(from + change * t));
            }
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(target, duration, () =>
            {
                Vector3 start = target.position;
                return t => target.position = Lerp(start, endValue, t, snapping);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Add(target, duration, () => Rotation(() => target.rotation, q => target.rotation = q, endValue, mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Add(target, duration, () => Rotation(() => target.localRotation, q => target.localRotation = q, endValue, mode));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Add(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return t => target.localScale = Lerp(start, endValue, t, false);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // 杀掉以该组件为目标的补间，返回个数
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }
    }

    public static class ShortcutExtensions46
    {
        private static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(target, duration, () =>
            {
                Vector2 start = target.anchoredPosition;
                return t => target.anchoredPosition = new Vector2(
                    Snap(start.x + (endValue.x - start.x) * t, snapping),
                    Snap(start.y + (endValue.y - start.y) * t, snapping));
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Add(target, duration, () =>
            {
                float start = target.anchoredPosition.y;
                return t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Snap(start + (endValue - start) * t, snapping));
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Add(target, duration, () =>
            {
                float start = target.alpha;
                return t => target.alpha = start + (endValue - start) * t;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.Add(target, duration, () =>
            {
                float start = target.color.a;
                return t =>
                {
                    Color c = target.color;
                    c.a = start + (endValue - start) * t;
                    target.color = c;
                };
            });
        }
    }
}
