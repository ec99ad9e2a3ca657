/*
 * Debuff that lowers its unit's Agility by 2 and queues a refresh of the available-move display.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBondsOfHospitalityDebuff : AbilityOnce
    {
        public AbilityBondsOfHospitalityDebuff() : base()
        {

        }

        protected override void OnceDo()
        {
            Unit targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            targetUnit.ChangeGameStat("Agility", -2);

            // The refresh is queued so the move display reflects the lower Agility.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }
    }
}
