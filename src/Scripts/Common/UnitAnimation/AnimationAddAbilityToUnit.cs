/*
 * Gives a live unit an ability by number at play time, using the ability factory with the local
 * player's id, and completes at once.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationAddAbilityToUnit : IAnimation
    {
        private string _uniqId;
        private int _abilityNumber;

        public AnimationAddAbilityToUnit(string uniqId, int abilityNumber)
        {
            _uniqId = uniqId;
            _abilityNumber = abilityNumber;
        }

        public void Play(AnimationViewController controller)
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_uniqId);

            // A unit that already has an ability of this type is left alone, so replaying the step
            // adds no second copy.
            if (unit.HaveAbilityWithType((AbilityType)_abilityNumber))
                return;

            // Dead units get nothing. The order matters: the ability is applied, then attached to
            // the unit, then the unit's effects are checked again.
            if (unit.IsLive)
            {
                AbilityData data = new AbilityData();
                data.UnitUniqId = unit.UniqId;
                data.UserId = GameState.Instance.MyId;

                // The stored int is cast to AbilityType, so it must be one of that enum's values.
                var ability = AbilityFactory.GetAbility((AbilityType)_abilityNumber, data);
                ability.Apply();
                unit.ApplyAbility(ability);
                unit.CheckAbilityesEffects();
            }
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
