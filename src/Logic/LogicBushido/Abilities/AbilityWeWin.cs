/*
 * Queues a hail animation over the ability's own unit and its allies, then adds 2 morale for each
 * enemy unit recorded as dead for this ability's user. AddMoral applies that morale through the
 * ability's own unit.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;
using System.Linq;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Боевой клич
    ///     Когда вы победили любую цель, юниты Murima восстанавливают по 2 мораль.
    /// </summary>
    public class AbilityWeWin : AbilityInstant
    {
        protected override void InstantDo()
        {
            GameState.Instance.ViewUpdater.AddAnimation(
                AnimationType.HailMany,
                GameState.Instance.DynamycMap.GetAllyUnit(Data.UnitUniqId).Select(x => x.UniqId).ToList());

            // For example, three dead enemy units give 6 morale, and none give 0.
            var count = GameState.Instance.DynamycMap.GetEnemyDeadUnitsForUser(Data.UserId).Count * 2;

            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            AddMoral(unit, count);
        }
    }
}
