/*
 * Gives the unit back to the owner saved in `Data.UserId` when its base class runs `OnceDo`, then
 * refreshes that unit's view. `AbilityRecruit` saves the target's owner from before recruitment
 * there.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityRecruitDebuff : AbilityDoAtEndNextUnitTurn {
        public AbilityRecruitDebuff() {
        }

        protected override void OnceDo() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // A unit that has been removed is skipped, and no view update is queued for it.
            if (unitByUniqId != null) {
                unitByUniqId.OwnerId = Data.UserId;
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateUnitView, unitByUniqId.UniqId, null, null, null);
            }
        }
    }
}
