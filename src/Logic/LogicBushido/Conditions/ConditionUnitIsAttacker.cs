/*
 * Holds when the ability's unit is found on the map and its current state is Kick or Shoot. A unit
 * that is not found fails the check.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    class ConditionUnitIsAttacker:Condition {
        public ConditionUnitIsAttacker(Abilities.AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            return unit != null && (unit.GetState() == UnitState.Kick || unit.GetState() == UnitState.Shoot);
        }
    }
}
