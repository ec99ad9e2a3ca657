/*
 * Passive ability that is never deleted. Each time its turn hook runs, it gives the unit in the
 * Shoot state a fresh BiggerTargetBuff and makes that unit recheck its effects.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBiggerTarget : AbilityOnceOnTurn
    {
        public AbilityBiggerTarget() : base()
        {

        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override void OnceOnTurnDo()
        {
            // The buff goes to the current shooter, not to this ability's owner.
            Unit unit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            if (unit.IsLive)
            {
                AbilityData abilityData = new AbilityData();
                abilityData.UnitUniqId = unit.UniqId;
                abilityData.UserId = Data.UserId;

                Ability buff = AbilityFactory.GetAbility(AbilityType.BiggerTargetBuff, abilityData);
                // Apply runs before attaching, so the buff records the current turn, which its
                // expiry check uses.
                buff.Apply();
                unit.ApplyAbility(buff);
                unit.CheckAbilityesEffects();
            }
        }
    }
}
