/*
 * A condition whose check never holds: IsComplete returns false whatever the map or the ability
 * data hold.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionRangeBlockPenalty:Condition{
        public ConditionRangeBlockPenalty(Abilities.AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            return false;
        }
    }
}
