/*
 * A condition whose check always holds: IsComplete returns true without reading the ability data.
 */
using Assets.Logic.LogicBushido.Abilities;

namespace Assets.Logic.LogicBushido.Conditions{
    class TestCondition:Condition{
        public TestCondition(AbilityData data) : base(data){
        }

        public override bool IsComplete(){
            return true;
        }
    }
}
