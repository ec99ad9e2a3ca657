/*
 * Once per turn, plays a hail animation, adds the effect "sdb1" and sets the owner's Agility to
 * exactly 1, not by a delta, then queues an available-move update. Removal is requested once the
 * turn number passes _currentStep.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHereAndNow : AbilityOnceOnTurn
    {
        public AbilityHereAndNow()
        {
        }

        public override bool IsNeedToDelete()
        {
            return GameState.Instance.CurrentRoom.TurnNo > _currentStep;
        }

        protected override void OnceOnTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            unit.AddEffect(Id, "sdb1");
            unit.SetGameStat("Agility", 1);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }
    }
}
