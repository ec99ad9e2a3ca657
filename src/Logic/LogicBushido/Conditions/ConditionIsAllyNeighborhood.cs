/*
 * Returns true when the ability owner is in Target state and at least one non-enemy unit stands on
 * an adjacent hex.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Conditions
{
    public class ConditionIsAllyNeighborhood : Condition
    {
        public ConditionIsAllyNeighborhood(AbilityData data) : base(data)
        {
        }

        public override bool IsComplete()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            if (unit == null)
                return false;
            var cell =  GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);

            var neighboursHex = cell.GetNeighboursHexs();
            foreach(Hex hex in neighboursHex)
            {
                // The owner's Target state does not depend on the hex. When the owner is not
                // Target, every iteration fails and the method ends with false.
                if (GameState.Instance.DynamycMap.IsUnitOnHex(hex) && !GameState.Instance.DynamycMap.GetUnitOnHex(hex).IsEnemy(unit) 
                    && unit.GetState() == UnitState.Target)
                    return true;
            }
            return false;
        }
    }
}
