/*
 * On each new turn, gives the unit that is in the Shoot state a NimbleDebuf owned by this
 * ability's user. The ability itself is never removed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityNimble : AbilityOnceOnTurn {
        public AbilityNimble() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        protected override void OnceOnTurnDo() {
            Unit unitWithState = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);

            // A dead shooter gets no debuff.
            if (unitWithState.IsLive) {
                AbilityData data = new AbilityData();
                data.UnitUniqId = unitWithState.UniqId;
                data.UserId = Data.UserId;
                // The debuff is built from fresh data that targets the shooter, and it keeps the
                // user of this ability.
                Ability ability = AbilityFactory.GetAbility(AbilityType.NimbleDebuf, data);
                ability.Apply();
                unitWithState.ApplyAbility(ability);
                // Effects are rechecked after attaching so the shooter's effect list includes the
                // new debuff before the view refresh.
                unitWithState.CheckAbilityesEffects();
                ability.ApplyViewForAbility();
            }
        }
    }
}
