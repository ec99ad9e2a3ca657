/*
 * Attack in two steps: the AllMyStrange action runs with the owner as attacker against the target,
 * then the owner takes a JustDamage hit itself. Nothing happens when the owner is no longer on the
 * map.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAllMyStrange : AbilityInstant
    {
        public AbilityAllMyStrange() : base()
        {

        }

        protected override void InstantDo()
        {
            Unit targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // Stops before either action when the owner cannot be found by its id.
            if (targetUnit == null)
            {
                return;
            }
            
            GameController.ExecuteAction(ActionType.AllMyStrange, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });


            // The self-damage goes to the owner (defenderUnitUniqId is the owner's id) with param1
            // set to 1, and it runs only after the attack action.
            GameController.ExecuteAction(ActionType.JustDamage, new KickActionParams
            {
                defenderUnitUniqId = Data.UnitUniqId,
                param1 = 1,
            });
        }
    }
}
