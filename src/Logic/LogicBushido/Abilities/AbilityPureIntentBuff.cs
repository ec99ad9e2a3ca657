/*
 * Adds the "norangebuff" effect to its unit and rechecks effects. It stays only while `TurnNo`
 * equals `_currentStep`.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPureIntentBuff : Ability {
        public AbilityPureIntentBuff() {}

        public override void Do() {
            var loveUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            loveUnit.AddEffect(Id, "norangebuff");
            loveUnit.CheckAbilityesEffects();
        }

        public override bool IsNeedToDelete() {
            // Any turn other than the recorded one removes it, whether that turn is later or
            // earlier.
            return !(_currentStep == GameState.Instance.CurrentRoom.TurnNo);
        }
    }
}
