/*
 * Marks a living target as the main enemy. It queues a HailMany animation over every ally of the
 * acting unit, then attaches and shows MainEnemyDebuff on the target.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMainEnemy : AbilityInstant
    {
        #region Overrides of AbilityInstant

        protected override void InstantDo()
        {
            var tUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            if (tUnit.IsLive)
            {
                // The ally ids are gathered into a list so a single HailMany animation covers all
                // of them.
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.HailMany,
                                                             GameState.Instance.DynamycMap.GetAllyUnit(Data.UnitUniqId).Select(
                                                                     x => x.UniqId).ToList());
                tUnit.InitAndApplyAbility(AbilityType.MainEnemyDebuff).ApplyViewForAbility();
            }
        }

        #endregion
    }
}
