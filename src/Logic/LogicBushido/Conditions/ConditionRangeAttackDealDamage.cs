/*
 * Holds when the unit in the Shoot state is the ability's own unit and the unit in the Target
 * state has taken damage; the map is searched once for each state.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionRangeAttackDealDamage:Condition{

        public ConditionRangeAttackDealDamage(Abilities.AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Unit u = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            Unit t = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            // The check fails here when no unit is shooting or another unit is, before the target
            // is looked at.
            if (u == null || u.UniqId.Equals(_data.UnitUniqId) == false){
                return false;
            }

            return t != null && t.IsUnitTakeDamage();
        }
    }
}
