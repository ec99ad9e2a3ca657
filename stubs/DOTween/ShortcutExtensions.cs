// Stand-in for DOTween's ShortcutExtensions (DO* tweens on Transform and Camera, DOKill on any Component).
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>Kills the tweens whose target is this component; with complete, each is sent to its end first (firing OnComplete). Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.position,
                p => target.position = TweenLerp.Vector3(from, endValue, p, snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.localPosition,
                p => target.localPosition = TweenLerp.Vector3(from, endValue, p, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.localPosition.x,
                p =>
                {
                    var v = target.localPosition;
                    v.x = TweenLerp.Snap(TweenLerp.Float(from, endValue, p), snapping);
                    target.localPosition = v;
                });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.localPosition.y,
                p =>
                {
                    var v = target.localPosition;
                    v.y = TweenLerp.Snap(TweenLerp.Float(from, endValue, p), snapping);
                    target.localPosition = v;
                });
        }

        /// <summary>Moves to endValue (no arc is drawn: the value goes in a straight line).</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = default(Vector3);
            return TweenManager.Add(new Sequence(), target, duration,
                () => from = target.localPosition,
                p => target.localPosition = TweenLerp.Vector3(from, endValue, p, snapping));
        }

        /// <summary>Goes from the current local position through the waypoints in turn, one equal share of the time each, ending on the last.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // pathType and pathMode are ignored, so a CatmullRom path runs as straight segments;
            // DOTween curves such a path through its waypoints.
            Vector3 from = default(Vector3);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.localPosition,
                p =>
                {
                    if (path == null || path.Length == 0)
                        return;
                    float scaled = p * path.Length;
                    int segment = Mathf.Min((int)scaled, path.Length - 1);
                    Vector3 start = segment == 0 ? from : path[segment - 1];
                    target.localPosition = TweenLerp.Vector3(start, path[segment], p >= 1f ? 1f : scaled - segment, false);
                });
        }

        /// <summary>To the given local Euler angles, or (LocalAxisAdd) by them.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default(Vector3);
            Vector3 to = endValue;
            return TweenManager.Add(new Tweener(), target, duration,
                () =>
                {
                    // Euler angles are lerped one by one: from 350 to 10 the value passes through
                    // 180, the 340-degree way round. DOTween's Fast mode would turn 20 degrees.
                    from = target.localEulerAngles;
                    if (mode == RotateMode.LocalAxisAdd)
                        to = new Vector3(from.x + endValue.x, from.y + endValue.y, from.z + endValue.z);
                },
                p => target.localEulerAngles = TweenLerp.Vector3(from, to, p, false));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default(Vector3);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.localScale,
                p => target.localScale = TweenLerp.Vector3(from, endValue, p, false));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.orthographicSize,
                p => target.orthographicSize = TweenLerp.Float(from, endValue, p));
        }

        /// <summary>A shake ends where it began, so the camera's position is left as it is.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f)
        {
            // Strength, vibrato and randomness are ignored and the camera never moves. DOTween
            // shakes the camera's position randomly before returning it.
            return TweenManager.Add(new Tweener(), target, duration, () => { }, p => { });
        }
    }
}
