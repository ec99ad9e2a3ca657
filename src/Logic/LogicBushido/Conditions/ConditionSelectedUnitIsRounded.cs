/*
 * Holds when the ability's unit is the room's selected unit and its target carries a "surrounded"
 * or "outnumbered" effect. Both units are looked up by the ids stored in the ability data, and if
 * either one is missing the check fails.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    class ConditionSelectedUnitIsRounded:Condition{

        public ConditionSelectedUnitIsRounded(AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Unit attacker = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitUniqId);
            Unit target = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.TargetUnitUniqId);

            if (attacker == null || target == null){
                return false;
            }

            return GameState.Instance.CurrentRoom.SelectedUnit == _data.UnitUniqId && attacker.UniqId == _data.UnitUniqId && (target.HaveEffectWithName("surrounded") || target.HaveEffectWithName("outnumbered"));
        }
    }
}
