/*
 * Puts the "sdp1" effect on its unit and refreshes the view. The debuff drops once `TurnNo` moves
 * past `_currentStep`.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityNimbleDebuf : Ability {
        public AbilityNimbleDebuf() {}

        public override void Do() {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "sdp1");
            ApplyViewForAbility();
        }

        public override bool IsNeedToDelete() {
            // Example: with `_currentStep` 5 it is kept during turn 5 and removed at turn 6.
            return _currentStep < GameState.Instance.CurrentRoom.TurnNo;
        }
    }
}
