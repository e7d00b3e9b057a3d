// Stands in for the easing curves of the DOTween and iTween plug-ins (shared by both stand-ins).
using System;

internal static class TweenEasing
{
    const float Back = 1.70158f;

    // name: an ease name without its "ease" prefix, any case (OutQuint, outQuint, linear, ...).
    public static float Evaluate(string name, float t)
    {
        float u = 1f - t;
        switch (name.ToLowerInvariant())
        {
            case "outquad": return 1f - u * u;
            case "inoutquad": return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
            case "outcubic": return 1f - u * u * u;
            case "inoutcubic": return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
            case "outquint": return 1f - u * u * u * u * u;
            case "outexpo": return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case "inoutexpo":
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
            case "outback": return 1f + (Back + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + Back * (t - 1f) * (t - 1f);
            case "inoutback":
                const float b = Back * 1.525f;
                return t < 0.5f
                    ? (2f * t) * (2f * t) * ((b + 1f) * 2f * t - b) / 2f
                    : ((2f * t - 2f) * (2f * t - 2f) * ((b + 1f) * (2f * t - 2f) + b) + 2f) / 2f;
            default: return t;
        }
    }
}
