/*
 * Removes one ability from a unit looked up by unique id, as a step that completes immediately.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationRemoveAbilityFromUnit : IAnimation
    {
        string _uniqId;
        int _abilityNumber;
        public AnimationRemoveAbilityFromUnit(string uniqId, int abilityNumber)
        {
            _uniqId = uniqId;
            _abilityNumber = abilityNumber;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // The ability number is cast to AbilityType, and DispellAbility runs only while the
            // unit is alive. Dead units are left as they are.
            Unit u = GameState.Instance.DynamycMap.GetUnitByUniqId(_uniqId);
            if (u.IsLive)
                u.DispellAbility((AbilityType)_abilityNumber );
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion

    }
}
