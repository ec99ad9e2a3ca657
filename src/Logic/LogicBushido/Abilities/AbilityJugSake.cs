/*
 * Instantly places a JugSakeDebuff on the target unit and refreshes its view. A missing target
 * leaves nothing applied.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityJugSake : AbilityInstant
    {
        public AbilityJugSake()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (unit != null)
            {
                unit.InitAndApplyAbility(AbilityType.JugSakeDebuff).ApplyViewForAbility();
            }
        }
    }
}
