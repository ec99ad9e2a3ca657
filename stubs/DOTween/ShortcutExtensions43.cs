// Stand-in for DOTween's ShortcutExtensions43 (DOFade on SpriteRenderer).
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return TweenManager.FadeAlpha(target, endValue, duration, () => target.color, c => target.color = c);
        }
    }
}
