/*
 * Resolves the marksman ability at once, sending the acting unit as attacker and the target as
 * defender to the controller's MarksMan action.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMarksMan : AbilityInstant
    {
        protected override void InstantDo()
        {
            var actionParam = new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            
            GameController.ExecuteAction(ActionType.MarksMan, actionParam);
        }
    }
}
