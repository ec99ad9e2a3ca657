/*
 * Shared check for bow conditions. It passes only when the unit in Shoot state is this ability's
 * unit and the room's selected unit, and its distance to the Target-state unit exceeds the
 * threshold a subclass supplies.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions
{
    public abstract class ConditionAbstractRangeBow : Condition
    {
        protected ConditionAbstractRangeBow(AbilityData data) : base(data)
        {
        }

        /// <summary>
        /// Exclusive lower bound: with a value of 3, a distance of 3 fails and 4 passes.
        /// </summary>
        protected abstract int RangeForDebuf { get; }

        public override bool IsComplete()
        {
            Unit attacker = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            Unit target = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);
            if (attacker == null || target == null)
                return false;
            return GameState.Instance.CurrentRoom.SelectedUnit == _data.UnitUniqId
                   && attacker.UniqId == _data.UnitUniqId
                   && GameState.Instance.DynamycMap.GetDistanceBetweenUnits(attacker, target) > RangeForDebuf;
        }
    }
}
