/*
 * Ability that lasts for the current turn only. When run, it plays a hail animation, adds the
 * "moralmulti2" effect to its unit and refreshes the ability's view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCrutialAttack : Ability
    {
        public AbilityCrutialAttack()
            : base()
        {
        }

        public override bool IsNeedToDelete()
        {
            // True once the room's turn number is greater than the recorded _currentStep.
            return (GameState.Instance.CurrentRoom.TurnNo > _currentStep);
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);
            unit.AddEffect(Id, "moralmulti2");
            ApplyViewForAbility();
        }
    }
}
