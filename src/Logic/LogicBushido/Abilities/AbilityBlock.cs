/*
 * Gives the target unit, not the owner, a BlockBuff through InitAndApplyAbility and shows its
 * view; a missing target is skipped.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    internal class AbilityBlock : AbilityInstant
    {
        public AbilityBlock() : base()
        {

        }

        protected override void InstantDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (unit != null)
            {
                unit.InitAndApplyAbility(AbilityType.BlockBuff).ApplyViewForAbility();
            }
        }
    }
}
