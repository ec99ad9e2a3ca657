using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    /// <summary>
    /// Рубящий - при атаке подразделения-цели обоими танто условие выполняется только, если дополнительно выполняется одно из условий:
    ///  •	Цель - в окружении.
    ///  • Превосходство сил.
    /// </summary>
    public class ConditionTargetIsRounded:Condition{

        public ConditionTargetIsRounded(Abilities.AbilityData data) : base(data){
        }

        /// <summary>
        /// Shares its surrounded/outnumbered test with ConditionSelectedUnitIsRounded, but takes
        /// the units in the Kick and Target states instead of the ids in the data.
        /// </summary>
        public override bool IsComplete(){
            Unit attacker = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);
            Unit target = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            if (attacker == null || target == null){
                return false;
            }

            // Holds only when the owner is both the attacker and the currently selected unit.
            return GameState.Instance.CurrentRoom.SelectedUnit == _data.UnitUniqId && attacker.UniqId == _data.UnitUniqId && (target.HaveEffectWithName("surrounded") || target.HaveEffectWithName("outnumbered"));
        }
    }
}
