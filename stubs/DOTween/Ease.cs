// Stand-in for DOTween's Ease enum and its easing curves (DG.Tweening.Ease): the usual curves, each mapping the
// time fraction 0..1 to a progress that starts at 0 and ends at 1.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash
    }

    internal static class EaseUtil
    {
        private const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double x = t;
            switch (ease)
            {
                case Ease.Unset:
                    return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, t);
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return (float)InPow(x, 2);
                case Ease.OutQuad: return (float)OutPow(x, 2);
                case Ease.InOutQuad: return (float)InOutPow(x, 2);
                case Ease.InCubic: return (float)InPow(x, 3);
                case Ease.OutCubic: return (float)OutPow(x, 3);
                case Ease.InOutCubic: return (float)InOutPow(x, 3);
                case Ease.InQuart: return (float)InPow(x, 4);
                case Ease.OutQuart: return (float)OutPow(x, 4);
                case Ease.InOutQuart: return (float)InOutPow(x, 4);
                case Ease.InQuint: return (float)InPow(x, 5);
                case Ease.OutQuint: return (float)OutPow(x, 5);
                case Ease.InOutQuint: return (float)InOutPow(x, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InElastic: return (float)(1 - OutElastic(1 - x));
                case Ease.OutElastic: return (float)OutElastic(x);
                case Ease.InOutElastic:
                    return (float)(x < 0.5 ? (1 - OutElastic(1 - 2 * x)) / 2 : (1 + OutElastic(2 * x - 1)) / 2);
                case Ease.InBack: return (float)(x * x * ((Back + 1) * x - Back));
                case Ease.OutBack: { double y = x - 1; return (float)(y * y * ((Back + 1) * y + Back) + 1); }
                case Ease.InOutBack:
                    {
                        double s = Back * 1.525;
                        return (float)(x < 0.5
                            ? (Math.Pow(2 * x, 2) * ((s + 1) * 2 * x - s)) / 2
                            : (Math.Pow(2 * x - 2, 2) * ((s + 1) * (x * 2 - 2) + s) + 2) / 2);
                    }
                case Ease.InBounce: return (float)(1 - OutBounce(1 - x));
                case Ease.OutBounce: return (float)OutBounce(x);
                case Ease.InOutBounce:
                    return (float)(x < 0.5 ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2);
                // In DOTween the four flash eases swing the value back and forth, with the
                // overshoot giving the number of flashes. Here they fall through to the straight
                // line.
                default:
                    // Linear and the flash curves
                    return t;
            }
        }

        private static double InPow(double x, int p) { return Math.Pow(x, p); }

        private static double OutPow(double x, int p) { return 1 - Math.Pow(1 - x, p); }

        private static double InOutPow(double x, int p)
        {
            return x < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(x, p) : 1 - Math.Pow(-2 * x + 2, p) / 2;
        }

        private static double OutElastic(double x)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            return Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1;
        }

        private static double OutBounce(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d) { x -= 1.5 / d; return n * x * x + 0.75; }
            if (x < 2.5 / d) { x -= 2.25 / d; return n * x * x + 0.9375; }
            x -= 2.625 / d;
            return n * x * x + 0.984375;
        }
    }
}
