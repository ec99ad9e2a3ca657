/*
 * For one round, queues a Hail animation on the ability's own unit, adds the "sdb1" effect to it
 * keyed by the ability's Id, and refreshes the ability view.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityDefensiveStance : AbilityOneRound
    {
        public AbilityDefensiveStance()
        {
        }

        protected override void OneRoundDo()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.Hail, unit.UniqId);
            unit.AddEffect(Id, "sdb1");
            ApplyViewForAbility();

            // The new round is started only after the effect and view are applied; the value 7 is
            // passed unchanged as IntParams.Param to StartNewRound.
            IntParams intParams = new IntParams();
            intParams.Param = 7;
            GameController.ExecuteAction(ActionType.StartNewRound, intParams);
        }
    }
}
