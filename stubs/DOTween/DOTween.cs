// Stand-in for DOTween's DOTween class (the generic To tween) and its DOGetter/DOSetter delegates.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public static partial class DOTween
    {
        /// <summary>Tweens a value read through getter (at the start) to endValue, calling setter at every step and with endValue at the end.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), null, duration,
                () => from = getter(),
                p => setter(p >= 1f ? endValue : TweenLerp.Float(from, endValue, p)));
        }
    }
}
