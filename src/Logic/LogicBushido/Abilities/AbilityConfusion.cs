/*
 * One-shot ability that gives a live target unit ConfusionDebuf and applies that debuff's view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityConfusion : AbilityInstant
    {
        public AbilityConfusion()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            // A dead target is left unchanged.
            if (unit.IsLive)
            {
                unit.InitAndApplyAbility(AbilityType.ConfusionDebuf).ApplyViewForAbility();
            }
        }
    }
}
