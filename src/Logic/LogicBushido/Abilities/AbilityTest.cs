using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Тест.
    ///     Юниты Murima, атакующие в дальнем бою юнита с этой способностью, могут каждый выполнить по одной переброске всем
    ///     костям.
    /// </summary>
    public class AbilityTest : Ability
    {
        /// <summary>
        /// Expires once the room's turn number moves past the step it was applied on, so it lasts
        /// only the current turn.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return GameState.Instance.CurrentRoom.TurnNo > _currentStep;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The animation is queued before the effect is added, so the view plays in the same
            // order the logic ran.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);

            unit.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }
    }
}
