using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionUnitHaveArmor:Condition{
        public ConditionUnitHaveArmor(Abilities.AbilityData data) : base(data){
        }

        /// <summary>
        /// Holds for any positive Armor stat; the unit is assumed to be on the map.
        /// </summary>
        public override bool IsComplete(){
            Data.Units.Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            return unit.GetGameStat("Armor") > 0;
        }
    }
}
