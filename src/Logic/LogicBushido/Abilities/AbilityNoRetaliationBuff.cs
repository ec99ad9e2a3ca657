/*
 * Finds the unit currently in the Target state, creates and applies a NoRetaliationDebuff on it,
 * then rechecks that unit's effects so the debuff takes hold right away.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityNoRetaliationBuff : AbilityInstant {
        public AbilityNoRetaliationBuff() {}

        protected override void InstantDo() {
            Unit unitWithState = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            unitWithState.InitAndApplyAbility(AbilityType.NoRetaliationDebuff).Apply();
            unitWithState.CheckAbilityesEffects();
        }
    }
}
