/*
 * Tags its unit with the "outnumbered" effect and refreshes the ability view on every Do. It is
 * never removed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityOutNumbered : Ability {
        public AbilityOutNumbered() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        public override void Do() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // A missing unit makes Do return before any effect or view change.
            if (unitByUniqId == null) {
                return;
            }
            unitByUniqId.AddEffect(Id, "outnumbered");
            ApplyViewForAbility();
        }
    }
}
