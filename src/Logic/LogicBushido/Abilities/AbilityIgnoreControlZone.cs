/*
 * Adds the effect "ignorecontrolzone" to its unit on each Do and asks to be removed once the
 * room's turn number passes the inherited _currentStep.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityIgnoreControlZone : Ability
    {
        public AbilityIgnoreControlZone()
        {
        }

        public override bool IsNeedToDelete()
        {
            return GameState.Instance.CurrentRoom.TurnNo > _currentStep;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "ignorecontrolzone");
            ApplyViewForAbility();
        }
    }
}
