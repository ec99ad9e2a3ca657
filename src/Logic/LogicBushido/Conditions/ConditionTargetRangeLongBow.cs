/*
 * Supplies 5 as RangeForDebuf to the bow range base class, which holds the rest of the logic.
 */
namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionTargetRangeLongBow:ConditionAbstractRangeBow{

        public ConditionTargetRangeLongBow(Abilities.AbilityData data) : base(data){
        }

        protected override int RangeForDebuf{
            get { return 5; }
        }
    }
}
