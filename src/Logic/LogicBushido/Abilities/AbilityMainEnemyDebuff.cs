/*
 * Once per current round, looks up the attacking unit on the map. If there is one, it attaches and
 * shows MainEnemyBuff on it and rechecks its effects; the debuff's own view is refreshed on each
 * such call.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMainEnemyDebuff : AbilityOnceOnCurrentRound
    {
        #region Overrides of AbilityOnceOnCurrentRound

        protected override void OnceOnCurrentRoundDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetAttackUnit();
            if (unit != null)
            {
                unit.InitAndApplyAbility(AbilityType.MainEnemyBuff).ApplyViewForAbility();
                unit.CheckAbilityesEffects();
            }

            ApplyViewForAbility();
        }

        #endregion
    }
}
