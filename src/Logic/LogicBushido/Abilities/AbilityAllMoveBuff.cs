/*
 * Buff created by AbilityAllMove: in the round, it raises the unit's Agility by 2 and asks the
 * view to refresh the available moves.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAllMoveBuff : AbilityOnceOnCurrentRound
    {
        public AbilityAllMoveBuff() : base()
        {
            
        }

        protected override void OnceOnCurrentRoundDo()
        {
            Unit targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // A dead unit gets no Agility change, but the move-refresh animation is still queued
            // below.
            if (targetUnit.IsLive)
            {
                targetUnit.ChangeGameStat("Agility", 2);
            }

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }
    }
}
