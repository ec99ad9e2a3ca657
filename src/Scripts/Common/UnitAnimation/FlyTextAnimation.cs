/*
 * Spawns floating value text over a hex through the controller and reports complete immediately,
 * so the text and its delay play on without blocking.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class FlyTextAnimation : IAnimation
    {
        private int _value;
        private Hex _hex;
        private ImageTypeE _type;
        private float _delay;

        public FlyTextAnimation(int value, Hex hex, ImageTypeE type, float delay)
        {
            _value = value;
            _hex = hex;
            _type = type;
            _delay = delay;
        }

        public void Play(AnimationViewController controller)
        {
            // A null hex shows nothing, yet IsComplete still returns true.
            if (_hex == null)
                return;

            // True only for Moral text over a hex holding a unit owned by the local player; the &&
            // order means GetUnitOnHex runs only after IsUnitOnHex has confirmed a unit.
            bool isMyUnit = _type == ImageTypeE.Moral && GameState.Instance.DynamycMap.IsUnitOnHex(_hex) &&
                 GameState.Instance.DynamycMap.GetUnitOnHex(_hex).OwnerId.Equals(GameState.Instance.MyId);

            controller.MakeFlyText(_value, _hex, _type, _delay, isMyUnit);
        }

        public bool IsComplete() { return true; }
    }
}
