/*
 * Gives its unit one more dice rethrow each time the instant ability runs.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityOneDiceReroll : AbilityInstant {
        public AbilityOneDiceReroll() {}

        protected override void InstantDo() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // Uses stack, so two activations raise the count by 2.
            unitByUniqId.ReThrowCount++;
        }
    }
}
