/*
 * Once per turn, punishes the unit currently in the Shoot state by building a HeavyArmorDebuff for
 * it through AbilityFactory.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHeavyArmor : AbilityOnceOnTurn
    {
        public AbilityHeavyArmor()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override void OnceOnTurnDo()
        {
            var unitShoot = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            if (unitShoot.IsLive)
            {
                // The debuff is bound to the shooter and to this ability's UserId, applied, and
                // attached to the shooter. The shooter then re-checks its ability effects before
                // the debuff's view is shown.
                var data = new AbilityData();
                data.UnitUniqId = unitShoot.UniqId;
                data.UserId = Data.UserId;
                Ability ability = AbilityFactory.GetAbility(AbilityType.HeavyArmorDebuff, data);
                ability.Apply();
                unitShoot.ApplyAbility(ability);
                unitShoot.CheckAbilityesEffects();
                ability.ApplyViewForAbility();
            }
        }
    }
}
