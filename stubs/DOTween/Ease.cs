// Stand-in for DOTween (DG.Tweening): the eases the scripts name, by Robert Penner's formulas.
namespace DG.Tweening
{
    /// <summary>
    /// Only some of DOTween's eases, in another order, so their numeric values differ from the
    /// library's enum.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, OutSine, InQuart, OutQuart, InCirc, OutCirc, InBack, OutBack, OutElastic
    }

    static class Eases
    {
        const float Overshoot = 1.70158f;
        const float ElasticPeriod = 0.3f;

        // t is the fraction of the time gone (0..1); the result is the fraction of the way.
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    t *= 2;
                    if (t < 1)
                    {
                        return 0.5f * t * t;
                    }
                    t--;
                    return -0.5f * (t * (t - 2) - 1);
                case Ease.OutSine:
                    return System.MathF.Sin(t * System.MathF.PI / 2);
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    t--;
                    return 1 - t * t * t * t;
                case Ease.InCirc:
                    return 1 - System.MathF.Sqrt(System.MathF.Max(0, 1 - t * t));
                case Ease.OutCirc:
                    t--;
                    return System.MathF.Sqrt(System.MathF.Max(0, 1 - t * t));
                case Ease.InBack:
                    return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack:
                    t--;
                    return t * t * ((Overshoot + 1) * t + Overshoot) + 1;
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    float s = ElasticPeriod / 4;
                    return System.MathF.Pow(2, -10 * t) * System.MathF.Sin((t - s) * 2 * System.MathF.PI / ElasticPeriod) + 1;
                default:
                    // OutQuad, DOTween's default ease.
                    return -t * (t - 2);
            }
        }
    }
}
