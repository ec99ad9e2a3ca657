/*
 * Adds the "sdb2" effect to its unit each time Do runs. The ability is never removed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityQuickReply : Ability {
        public AbilityQuickReply() {}

        public override void Do() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unitByUniqId.AddEffect(Id, "sdb2");
        }

        public override bool IsNeedToDelete() {
            return false;
        }
    }
}
