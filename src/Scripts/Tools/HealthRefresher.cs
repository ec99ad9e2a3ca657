/*
 * Draws one segment of a bar. The segment's sprite is full when the reported value reaches its
 * Health threshold and empty below it, and only updates for its own Stat are applied.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class HealthRefresher : MonoBehaviour, BarRefresher
    {
        public int Health;
        public BarEnum Stat;
        public Sprite FullSprite, EmptySprite;

        public void Refresh(BarEnum stat, int value)
        {
            if (Stat == stat)
            {
                // For example, with Health 3, a value of 2 shows EmptySprite and a value of 3 or
                // more shows FullSprite.
                if (value < Health)
                {
                    _renderer.sprite = EmptySprite;
                }
                else
                {
                    _renderer.sprite = FullSprite;
                }
            }
        }

        SpriteRenderer _renderer;
        void Awake()
        {
            _renderer = GetComponent<SpriteRenderer>();
        }
    }
}
