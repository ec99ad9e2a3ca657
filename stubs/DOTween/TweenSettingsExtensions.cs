// Stand-in for DOTween's TweenSettingsExtensions (callbacks, ease and loops set on a tween).
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        /// <summary>Sets (replaces) the callback fired when the tween reaches its end.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onComplete = action;
            return t;
        }

        /// <summary>Sets (replaces) the callback fired after every step.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onUpdate = action;
            return t;
        }

        /// <summary>Sets (replaces) the callback fired when the tween is killed, which includes after it completes.</summary>
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
                t.onKill = action;
            return t;
        }

        /// <summary>Kept only: values move in a straight line.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
                t.ease = ease;
            return t;
        }

        /// <summary>Runs the tween this many times (-1: until killed; it never completes then).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
                t.loops = loops == 0 ? 1 : loops;
            return t;
        }
    }
}
