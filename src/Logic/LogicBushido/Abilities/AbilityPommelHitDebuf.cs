/*
 * Adds the "sdp1" effect on every Do while its base class keeps it, until both its start turn and
 * start round are passed.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPommelHitDebuf : AbilityOneRound {
        public AbilityPommelHitDebuf() {}

        protected override void OneRoundDo() {
            GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).AddEffect(Id, "sdp1");
        }
    }
}
