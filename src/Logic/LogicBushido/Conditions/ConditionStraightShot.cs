/*
 * Holds when the ability's target is an enemy of its owner at an integer distance of exactly 2,
 * the only whole number above 1 and below 3.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionStraightShot : Condition{
        public ConditionStraightShot(AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Data.Units.Unit owner = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            Data.Units.Unit target = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.TargetUnitUniqId);
            // Both units are null-checked before the distance is taken or IsEnemy is called.
            if (owner == null || target == null) return false;
            int distance = GameState.Instance.DynamycMap.GetDistanceBetweenUnits(owner,target);
            // An adjacent target (distance 1) fails, and so does a target three or more hexes
            // away.
            return owner.IsEnemy(target) && distance>1 && distance<3;
        }
    }
}
