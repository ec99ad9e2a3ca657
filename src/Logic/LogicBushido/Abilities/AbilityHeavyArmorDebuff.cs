/*
 * Adds the effect "sdp2" to its unit on each Do and asks to be removed once the room's turn number
 * passes the step stored in the inherited _currentStep.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHeavyArmorDebuff : Ability
    {
        public AbilityHeavyArmorDebuff()
        {
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "sdp2");
            ApplyViewForAbility();
        }

        public override bool IsNeedToDelete()
        {
            return _currentStep < GameState.Instance.CurrentRoom.TurnNo;
        }
    }
}
