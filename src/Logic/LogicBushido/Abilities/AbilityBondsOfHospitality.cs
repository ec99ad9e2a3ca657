/*
 * Gives the target unit a fresh BondsOfHospitalityDebuff through InitAndApplyAbility and shows the
 * debuff's view at once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBondsOfHospitality : AbilityInstant
    {
        public AbilityBondsOfHospitality() : base()
        {

        }

        protected override void InstantDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            unit.InitAndApplyAbility(AbilityType.BondsOfHospitalityDebuff).ApplyViewForAbility();
        }
    }
}
