/*
 * Tags its unit with the "sdb" effect and refreshes the view on every Do. It is never removed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPermanentDiceBuff : Ability {
        public AbilityPermanentDiceBuff() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        public override void Do() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unitByUniqId.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }
    }
}
