/*
 * Returns true when the opponent's configured Tier is below 3. An owner in Kick state is measured
 * against the Target unit, and an owner in Target state against the map's attack unit.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsUnitTargetLowWP : Condition
    {
        public ConditionIsUnitTargetLowWP(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;

            // Owners in any other state, such as Shoot or Move, are rejected here.
            if (unit.GetState() != UnitState.Kick && unit.GetState() != UnitState.Target)
                return false;

            // Tier is read from Game.I.Config.Units by UnitCode, not from the live unit. For
            // example, a Tier 2 opponent gives true and a Tier 3 opponent gives false.
            return (((unit.GetState() == UnitState.Kick
                       && GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target) != null
                       && Game.I.Config.Units[GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target).UnitCode].Tier < 3)
                    || (unit.GetState() == UnitState.Target
                       && GameState.Instance.DynamycMap.GetAttackUnit() != null
                       && Game.I.Config.Units[GameState.Instance.DynamycMap.GetAttackUnit().UnitCode].Tier < 3)));
        }
    }
}
