/*
 * Holds when the ability's unit has not moved and no enemy stands on any hex within three hexes of
 * it. A unit that is not found fails it.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionRest:Condition{
        public ConditionRest(Abilities.AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            const int distanceFromHex = 3;
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null) return false;
            var hexes = GameState.Instance.DynamycMap.GetHexesInRadius(GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId), distanceFromHex);

            // The scan stops at the first enemy found, since one enemy is enough to fail the
            // check.
            bool haveNearEnemies = false;
            foreach (var hex in hexes){
                Data.Units.Unit unitOnHex = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
                if (unitOnHex != null && unitOnHex.IsEnemy(unit)){
                    haveNearEnemies = true;
                    break;
                }
            }

            return !unit.IsUnitMove() && haveNearEnemies == false;
        }
    }
}
