/*
 * Hits the chosen cell and the cells next to it. It collects every unit standing on those hexes
 * and queues one boiler animation over the whole area. Then, for each collected unit, it runs a
 * 1-point JustDamage action and applies a ConfusionDebuf.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityTokenBoiler : AbilityInstant
    {
        protected override void InstantDo()
        {
            var central = Data.TargetCell;
            var hexs = GameState.Instance.DynamycMap.GetCellByHex(central).GetNeighboursHexs();
            // The central hex is added so that the unit on the chosen cell is hit too, not only
            // its neighbours.
            hexs.Add(central);

            // Units are collected before any damage is dealt, so the list reflects who stood on
            // the hexes when the ability fired.
            var units = new List<Data.Units.Unit>();
            foreach (var hex in hexs)
            {
                if (GameState.Instance.DynamycMap.IsUnitOnHex(hex))
                {
                    units.Add(GameState.Instance.DynamycMap.GetUnitOnHex(hex));
                }
            }

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.BoilerHexes, hexs, central);

            foreach (var unit in units)
            {
                var parameters = new KickActionParams
                {
                    defenderUnitUniqId = unit.UniqId,
                    param1 = 1
                };
                GameController.ExecuteAction(ActionType.JustDamage, parameters, null);

                unit.InitAndApplyAbility(AbilityType.ConfusionDebuf).ApplyViewForAbility();
            }
        }
    }
}
