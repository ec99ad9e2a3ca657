/*
 * Adds the "moralmulti2" effect to its unit with a hail animation and shows the ability view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMoralDubble : Ability
    {
        #region Overrides of Ability

        public override bool IsNeedToDelete()
        {
            // Kept while _startWorkOnStep is -1 or not yet behind the room's turn. With start turn
            // 4 it stays through turn 4 and is deleted from turn 5.
            return !(_startWorkOnStep == -1 || _startWorkOnStep >= GameState.Instance.CurrentRoom.TurnNo);
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);
            unit.AddEffect(Id, "moralmulti2");
            ApplyViewForAbility();
        }

        #endregion
    }
}
