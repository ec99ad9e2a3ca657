/*
 * Carries out the jump-forward ability in one step. It packs the acting unit as attacker and the
 * chosen target as defender into kick parameters, then hands them to the game controller as a
 * JumpForward action.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityJumpForward : AbilityInstant
    {
        protected override void InstantDo()
        {
            var actionParam = new ActionKickUnit.KickActionParams
                                  {
                                      attackerUnitUniqId = Data.UnitUniqId,
                                      defenderUnitUniqId = Data.TargetUnitUniqId
                                  };
            
            GameController.ExecuteAction(ActionType.JumpForward, actionParam);
        }
    }
}
