/*
 * Buff that lasts until the room's round number moves past _currentRound. When run, it finds the
 * opposing unit in the current exchange and gives it ConcentrationDebuff, unless that unit already
 * has one.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;


namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityConcentrationBuff : Ability
    {
        public AbilityConcentrationBuff()
            : base()
        {
        }

        public override bool IsNeedToDelete()
        {
            // Removal starts once the round advances: recorded round 2 and RoundNow 3 give true.
            return _currentRound < GameState.Instance.CurrentRoom.RoundNow;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            // If this unit is being targeted, the opponent is the attacker from GetAttackUnit;
            // otherwise it is the unit in the Target state.
            bool unitAttack = unit.GetState() == UnitState.Target;

            var targetUnit = !unitAttack ? GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target) : (GameState.Instance.DynamycMap.GetAttackUnit());

            // The type check stops a second debuff being stacked on the same opponent.
            if (targetUnit != null && !targetUnit.HaveAbilityWithType(AbilityType.ConcentrationDebuff))
            {
                var newAbility = AbilityFactory.GetAbility(AbilityType.ConcentrationDebuff, new AbilityData()
                {
                    UnitUniqId = targetUnit.UniqId,
                    UserId = targetUnit.OwnerId,
                });
                newAbility.Apply();
                targetUnit.ApplyAbility(newAbility);
                // The opponent's ability effects are checked again right after the debuff is
                // attached.
                targetUnit.CheckAbilityesEffects();
            }
        }
    }
}
