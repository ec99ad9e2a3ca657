/*
 * Instantly places a GrindingWheelBuff on the target unit through InitAndApplyAbility and
 * refreshes the view of that new buff.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityGrindingWheel : AbilityInstant
    {
        public AbilityGrindingWheel()
        {
        }

        protected override void InstantDo()
        {
            var unitTarget = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            unitTarget.InitAndApplyAbility(AbilityType.GrindingWheelBuff).ApplyViewForAbility();
        }
    }
}
