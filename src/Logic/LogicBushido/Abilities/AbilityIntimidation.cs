/*
 * Instantly places an IntimidationDebuff on the target unit, but only while that unit is live, and
 * refreshes the debuff's view.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityIntimidation : AbilityInstant
    {
        public AbilityIntimidation()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (unit.IsLive)
            {
                unit.InitAndApplyAbility(AbilityType.IntimidationDebuff).ApplyViewForAbility();
            }
        }
    }
}
