// Stand-in for DOTween's ShortcutExtensions46 (DO* tweens on UI: CanvasGroup, Image, Text, RectTransform).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.alpha,
                p => target.alpha = TweenLerp.Float(from, endValue, p));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.FadeAlpha(target, endValue, duration, () => target.color, c => target.color = c);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return TweenManager.FadeAlpha(target, endValue, duration, () => target.color, c => target.color = c);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = default(Color);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.color,
                p => target.color = TweenLerp.Color(from, endValue, p));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.fillAmount,
                p => target.fillAmount = TweenLerp.Float(from, endValue, p));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default(Vector2);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.anchoredPosition,
                p => target.anchoredPosition = TweenLerp.Vector2(from, endValue, p, snapping));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.anchoredPosition.y,
                p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, TweenLerp.Snap(TweenLerp.Float(from, endValue, p), snapping)));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default(Vector2);
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.sizeDelta,
                p => target.sizeDelta = TweenLerp.Vector2(from, endValue, p, snapping));
        }
    }
}
