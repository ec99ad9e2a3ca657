/*
 * One-shot ability that plays a hail animation on the target unit and calls DispellAll on it.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityClearMind : AbilityInstant
    {
        public AbilityClearMind()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            // A missing target unit means no animation and no dispel.
            if (unit == null)
            {
                return;
            }

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.TargetUnitUniqId);
            unit.DispellAll();
        }
    }
}
