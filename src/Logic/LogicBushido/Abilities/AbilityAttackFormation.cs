/*
 * Gives the owning unit a fresh AttackFormationBuff through InitAndApplyAbility and shows that
 * buff's view at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAttackFormation : AbilityInstant
    {
        public AbilityAttackFormation() : base()
        {

        }

        protected override void InstantDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.InitAndApplyAbility(AbilityType.AttackFormationBuff).ApplyViewForAbility();
        }
    }
}
