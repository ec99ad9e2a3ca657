using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionUnitHaveArmor:Condition{
        public ConditionUnitHaveArmor(Abilities.AbilityData data) : base(data){
        }

        /// <summary>
        /// Holds for any positive Armor stat; a unit not found fails it.
        /// </summary>
        public override bool IsComplete(){
            Data.Units.Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            return unit != null && unit.GetGameStat("Armor") > 0;
        }
    }
}
