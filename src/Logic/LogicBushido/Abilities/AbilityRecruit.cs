/*
 * Takes control of the target unit by copying the caster's `OwnerId` onto it. Before that, it
 * attaches a RecruitDebuff that remembers the target's current owner, then queues the view
 * updates.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityRecruit : AbilityInstant {
        public AbilityRecruit() {}

        protected override void InstantDo() {
            var unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            var targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            // If either unit is missing, nothing happens and no animation plays.
            if (unitByUniqId != null && targetUnit != null) {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.AbAnimation, Data.UnitUniqId, AttackType.Aby, null, null);
                const int abilityId = (int) AbilityType.RecruitDebuff;
                Ability ability;
                AbilityData data = new AbilityData();
                data.UnitUniqId = targetUnit.UniqId;
                // The original owner is captured here, before it is overwritten below. Reversing
                // this order would make the debuff store the new owner.
                data.UserId = targetUnit.OwnerId;
                ability = AbilityFactory.GetAbility((AbilityType) abilityId, data);
                ability.Apply();
                targetUnit.ApplyAbility(ability);
                ability.ApplyViewForAbility();
                // Ownership changes only after the debuff is attached and its view applied.
                targetUnit.OwnerId = unitByUniqId.OwnerId;
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, targetUnit.UniqId, null, null, null);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateUnitView, targetUnit.UniqId, null, null, null);
                // Available moves are refreshed because the unit now belongs to a different side.
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove, null, null, null, null);
            }
        }
    }
}
