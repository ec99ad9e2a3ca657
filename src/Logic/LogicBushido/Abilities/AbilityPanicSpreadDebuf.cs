/*
 * Lowers its unit's Agility by 2 on each call the base class allows, meaning the first Do and each
 * Do on a new turn. It then queues a refresh of available moves.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPanicSpreadDebuf : AbilityOnceOnCurrentRound {
        public AbilityPanicSpreadDebuf() {}

        protected override void OnceOnCurrentRoundDo() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // A dead unit gets no stat change, but the move refresh below is still queued.
            if (unitByUniqId.IsLive) {
                unitByUniqId.ChangeGameStat("Agility", -2);
            }
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove, null, null, null, null);
        }
    }
}
