/*
 * Compares a unit's current Toughness with the value the room holds for that unit, during an
 * exchange found through the Kick and Target states on the map. Either unit missing fails the
 * check.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    /// <summary>
    /// Раненый - персонаж, который получил урон, превышающий его выносливость после нападения хотя бы одного игрока.
    /// </summary>
    public class ConditionTargetIsInjured:Condition{
        public ConditionTargetIsInjured(Abilities.AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            Unit attacker = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);
            Unit target = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            if (attacker == null || target == null){
                return false;
            }

            // Any dice result in the attacker's attack dice makes the check fail, so it goes on
            // only when those dice are null or hold no results.
            if (attacker.GetAttackDice()!=null && attacker.GetAttackDice().Result.Count>0){ //if attacker is miss
                return false;
            }

            // If the ability's unit is the live attacker, the check holds when the target's
            // Toughness is below the room's value for the target. If it is the live target, the
            // attacker's Toughness is tested the same way. Any other unit fails the check.
            if (attacker.IsLive && attacker.UniqId.Equals(_data.UnitUniqId)){
                return attacker.UniqId.Equals(_data.UnitUniqId) && target.GetGameStat("Toughness") < GameState.Instance.CurrentRoom.GetStatForUnit(target.UniqId, "Toughness");
            }

            if (target.IsLive && target.UniqId.Equals(_data.UnitUniqId)){
                return target.UniqId.Equals(_data.UnitUniqId) && attacker.GetGameStat("Toughness") < GameState.Instance.CurrentRoom.GetStatForUnit(attacker.UniqId, "Toughness");
            }

            return false;
        }
    }
}
