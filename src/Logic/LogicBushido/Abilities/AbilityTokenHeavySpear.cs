/*
 * Deals 1 point of damage through a JustDamage action to the unit on the target cell, if there is
 * one. An empty cell does nothing.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityTokenHeavySpear : AbilityInstant
    {
        protected override void InstantDo()
        {
            var central = Data.TargetCell;

            // Only the one target hex is checked, so this list holds at most one unit.
            var units = new List<Data.Units.Unit>();
            if (GameState.Instance.DynamycMap.IsUnitOnHex(central))
            {
                units.Add(GameState.Instance.DynamycMap.GetUnitOnHex(central));
            }

            foreach (var unit in units)
            {
                var parameters = new KickActionParams
                {
                    defenderUnitUniqId = unit.UniqId,
                    param1 = 1
                };
                GameController.ExecuteAction(ActionType.JustDamage, parameters, null);
            }
        }
    }
}
