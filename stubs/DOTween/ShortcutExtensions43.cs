// Stand-in for DOTween's ShortcutExtensions43 (DOFade on SpriteRenderer).
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0f;
            return TweenManager.Add(new Tweener(), target, duration,
                () => from = target.color.a,
                p =>
                {
                    var c = target.color;
                    c.a = TweenLerp.Float(from, endValue, p);
                    target.color = c;
                });
        }
    }
}
