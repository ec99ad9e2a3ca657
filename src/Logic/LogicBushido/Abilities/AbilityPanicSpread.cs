/*
 * Puts a PanicSpreadDebuf on every live enemy unit of this ability's user, then rechecks effects
 * on the caster. With no live enemies, only the recheck runs.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPanicSpread : AbilityInstant {
        public AbilityPanicSpread() {}

        protected override void InstantDo() {
            List<Unit> enemyLiveUnitsForUser = GameState.Instance.DynamycMap.GetEnemyLiveUnitsForUser(Data.UserId);
            foreach (Unit current in enemyLiveUnitsForUser) {
                // Each enemy gets its own ability instance. The `UserId` stays the caster's user,
                // not the enemy's.
                AbilityData data = new AbilityData();
                data.UnitUniqId = current.UniqId;
                data.UserId = Data.UserId;
                Ability ability = AbilityFactory.GetAbility(AbilityType.PanicSpreadDebuf, data);
                ability.Apply();
                current.ApplyAbility(ability);
                ability.ApplyViewForAbility();
            }
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // Only the caster's effects are rechecked here. The debuffed enemies are not rechecked
            // in this loop.
            unitByUniqId.CheckAbilityesEffects();
        }
    }
}
