/*
 * Do changes no state and `IsNeedToDelete` is always false, so this ability stays attached for
 * good.
 */
namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityRangeBlockPenalty : Ability {
        public AbilityRangeBlockPenalty() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        public override void Do() {
        }
    }
}
