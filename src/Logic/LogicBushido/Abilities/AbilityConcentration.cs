/*
 * One-shot ability that gives a live target unit ConcentrationBuff, with a hail animation and the
 * buff's view applied.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityConcentration : AbilityInstant
    {
        public AbilityConcentration()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            // A dead target gets neither the animation nor the buff.
            if (unit.IsLive)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.TargetUnitUniqId);
                unit.InitAndApplyAbility(AbilityType.ConcentrationBuff).ApplyViewForAbility();
            }
        }
    }
}
