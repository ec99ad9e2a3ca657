/*
 * Supplies 3 as RangeForDebuf to the bow range base class, which holds the rest of the logic.
 */
namespace Assets.Logic.LogicBushido.Conditions{
    public class ConditionTargetRangeShortBow:ConditionAbstractRangeBow{
        public ConditionTargetRangeShortBow(Abilities.AbilityData data) : base(data){
        }

        protected override int RangeForDebuf{
            get { return 3; }
        }
    }
}
