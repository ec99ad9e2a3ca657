/*
 * Tags its unit with the "dummy" effect and then runs the base class's condition check. It is
 * removed once `TurnNo` exceeds `_currentStep`.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityNoRetaliationDebuff : Ability {
        public AbilityNoRetaliationDebuff() {}

        public override void Do() {
            // The effect is added before `CheckConditionComplete`, so the check sees it.
            GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).AddEffect(Id, "dummy");
            CheckConditionComplete();
        }

        public override bool IsNeedToDelete() {
            return GameState.Instance.CurrentRoom.TurnNo > _currentStep;
        }
    }
}
