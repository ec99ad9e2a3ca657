/*
 * Instantly, if its own unit is alive, plays a Hail animation on it and gives it an
 * ExponentialAttackBuff, then shows that buff's view; a dead unit gets nothing.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityExponentialAttack : AbilityInstant
    {
        public AbilityExponentialAttack()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            if (unit.IsLive)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
                unit.InitAndApplyAbility(AbilityType.ExponentialAttackBuff).ApplyViewForAbility();
            }
        }
    }
}
