/*
 * Once in the current round, lowers the unit's Agility by 2 if it is live. It then queues an
 * update of the available-move display even when the unit is dead.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityIntimidationDebuff : AbilityOnceOnCurrentRound
    {
        public AbilityIntimidationDebuff()
        {
        }

        protected override void OnceOnCurrentRoundDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit.IsLive)
                unit.ChangeGameStat("Agility", -2);
            // Обновляем отображение разрешенных клеток
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }
    }
}
