/*
 * Once per turn, gives the unit in the Target state a PanicSpreadDebuf carrying this ability's
 * user. The ability itself is never removed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPoisonMaster : AbilityOnceOnTurn {
        public AbilityPoisonMaster() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        protected override void OnceOnTurnDo() {
            Unit unitWithState = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            AbilityData data = new AbilityData();
            data.UnitUniqId = unitWithState.UniqId;
            data.UserId = Data.UserId;
            // The type requested from the factory is PanicSpreadDebuf, so the target gets the
            // Agility -2 behaviour of that class.
            Ability ability = AbilityFactory.GetAbility(AbilityType.PanicSpreadDebuf, data);
            ability.Apply();
            unitWithState.ApplyAbility(ability);
            ability.ApplyViewForAbility();
        }
    }
}
