/*
 * DOTween extension methods that fade a UI Image's alpha.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public static class Animations
    {
        /// <summary>
        /// Fades to endValue and back to startValue, each leg taking duration, then recurses with
        /// one fewer iteration. For example, countIteration 2 gives two full pulses. A negative
        /// count never reaches zero, so it keeps pulsing.
        /// </summary>
        public static void AnimateFade(this Image target, float startValue, float endValue, float duration,  int countIteration = 1)
        {
            if (countIteration == 0)
                return;

            --countIteration;

            target.DOFade(endValue, duration)
                .OnComplete(delegate
                {
                    target.DOFade(startValue, duration)
                        .OnComplete(() =>
                        {
                            target.AnimateFade(startValue, endValue, duration, countIteration);
                        });
                });
        }

        public static void AnimateFade(this Image target, float endValue, float duration)
        {
            target.DOFade(endValue, duration);
        }
    }
}
