// Stand-in helper for DOTween's value plugins: straight-line steps between a start and an end value.
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenLerp
    {
        internal static float Float(float from, float to, float p)
        {
            // Progress at or past 1 gives the end value exactly, so the last step lands on it
            // without overshoot or rounding error.
            return p >= 1f ? to : from + (to - from) * p;
        }

        internal static Vector3 Vector3(Vector3 from, Vector3 to, float p, bool snapping)
        {
            var v = new Vector3(Float(from.x, to.x, p), Float(from.y, to.y, p), Float(from.z, to.z, p));
            if (snapping)
                v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            return v;
        }

        internal static Vector2 Vector2(Vector2 from, Vector2 to, float p, bool snapping)
        {
            var v = new Vector2(Float(from.x, to.x, p), Float(from.y, to.y, p));
            if (snapping)
                v = new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
            return v;
        }

        internal static Color Color(Color from, Color to, float p)
        {
            return new Color(Float(from.r, to.r, p), Float(from.g, to.g, p), Float(from.b, to.b, p), Float(from.a, to.a, p));
        }

        internal static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }
    }
}
