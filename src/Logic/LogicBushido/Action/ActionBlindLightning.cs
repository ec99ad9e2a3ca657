/*
 * A shot that, after the normal shoot resolution, also strikes along the line of fire. Starting at
 * the attacker's cell, it walks toward the defender's hex until it leaves the map or reaches a
 * no-shoot cell, capped at 10000 steps. Every live enemy on that line, other than the main
 * defender, receives a JustDamage action carrying the same damage value.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionBlindLightning : ActionShootUnit
    {
        public ActionBlindLightning(ActionType type, object data) : base(type, data)
        {
        }

        protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            // Read before the base shoot runs, so the direction uses the defender's hex at that
            // moment.
            Hex unitHex = GameState.Instance.DynamycMap.GetUnitHex(defUnit);
            base.AnimateShoot(attackUnit, defUnit, damage);
            CellData unitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
            int newDirection = Utils.GetNewDirection(unitCell.Hex, unitHex);
            List<Hex> list = new List<Hex>();
            CellData cellData = null;
            for (int i = 0; i < 10000; i++)
            {
                // On the first pass the walk starts from the attacker's own cell.
                if(cellData == null)
                    cellData = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
                Hex hexByDirection = cellData.GetHexByDirection(newDirection);
                cellData = GameState.Instance.DynamycMap.GetCellByHex(hexByDirection);
                if(cellData == null || GameState.Instance.DynamycMap.IsNoShoot(cellData))
                    break;
                list.Add(hexByDirection);
            }
            foreach(Hex hex2 in list)
            {
                Unit unitOnHex = GameState.Instance.DynamycMap.GetUnitOnHex(hex2);
                if(unitOnHex != null && !unitOnHex.UniqId.Equals(defUnit.UniqId) && attackUnit.IsEnemy(unitOnHex) && unitOnHex.IsLive)
                {
                    object obj = new ActionKickUnit.KickActionParams
                    {
                        defenderUnitUniqId = unitOnHex.UniqId,
                        param1 = damage
                    };
                    GameController.ExecuteAction(ActionType.JustDamage, obj);
                }
            }
        }
    }
}
