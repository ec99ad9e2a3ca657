/*
 * Turns a double click on a map hex into an order for the selected unit: a ranged shot, a melee
 * kick or a move, each sent through GameState's action sender. ViewController's click handling
 * calls HexDoubleClick when the same hex is clicked twice. HexDoubleClick reads the selected unit
 * and the dynamic map and picks one of three private senders. Shots and kicks go out only when the
 * selected unit has Agility above zero and the target is its enemy. Moves go out only when
 * Helper.MakeMovePair returns a pair.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Common;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using DG.Tweening;
using Assets.Scripts.Apple;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    class UserOnMapEventCreator : ViewController
    {
        public static UserOnMapEventCreator Instance;

        protected override void HexDoubleClick(Hex hex)
        {
            if (hex == null || !MapStatic.IsHexValid(hex)) return;

            //Двойной клик на доступный для перемещения гекс

            if (!DynamycMap.GetCellByHex(hex).IsFullPassability ||
                SelectedUnit == null) return;

            CellData cell = DynamycMap.GetCellByHex(hex);

            if (cell == null) return;

            // True when the clicked cell is directly next to the selected unit's hex.
            bool isHexInSelectedUnitNeighbours = cell.GetNeighboursHexs().Any(x  => x == SelectedUnit.CurrentHex);

            // The shot branch needs a non-adjacent occupied cell, a ranged selected unit and no
            // enemy in its control zone. The check above also requires the target cell to be fully
            // passable.
            if (!isHexInSelectedUnitNeighbours && DynamycMap.IsUnitOnCell(cell) && SelectedUnit.IsRange &&
                !SelectedUnit.HasEnemyInControlZone())
            {
                var hexes = MapData.Line(SelectedUnit.CurrentHex, cell.Hex);

                // Any hex on the line of fire that has a cell marked no-shoot cancels the shot.
                // Line hexes without a cell are skipped.
                if (hexes.Any(x => DynamycMap.GetCell(x) != null && GameState.Instance.DynamycMap.IsNoShoot(DynamycMap.GetCell(x)))) 
                    return;
                
                // The double click ends after the shot, so no melee or move order follows it.
                TryShootAttack(DynamycMap.GetUnitOnHex(hex).UniqId);
                return;
            }

            // Both melee and move orders need the hex to be among the current room's available
            // moves.
            if (!GameState.Instance.CurrentRoom.IsHexInAvailableMove(hex)) return;

            // An occupied adjacent hex gets a kick. Every other case, including an occupied
            // non-adjacent hex when the unit is not ranged, is sent as a move.
            if (DynamycMap.IsUnitOnCell(cell) && isHexInSelectedUnitNeighbours != false)
                TryAttack(DynamycMap.GetUnitOnHex(hex).UniqId);
            else
                TryMove(hex);
        }

        // Пытаемся атаковать юнита по id
        private void TryAttack(string targetId)
        {
            // The attacker is the room's selected unit id. The kick is sent only if it has
            // positive Agility and the target counts it as an enemy.
            if (SelectedUnit.GetGameStat("Agility") > 0)
                // Если юнита можно атаковать - атакуем
                if (DynamycMap.GetUnitByUniqId(targetId).IsEnemy(DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit)))
                {
                    var kickParams = new ActionKickUnit.KickActionParams
                    {
                        attackerUnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
                        defenderUnitUniqId = targetId
                    };

                    GameState.Instance.ActionSender.SendAction(ActionType.UnitKick, kickParams);
                }
        }

        private void TryShootAttack(string targetId)
        {
            if (SelectedUnit.GetGameStat("Agility") > 0)
                // Если юнита можно атаковать - атакуем
                if (DynamycMap.GetUnitByUniqId(targetId).IsEnemy(DynamycMap.GetUnitByUniqId(GameState.Instance.CurrentRoom.SelectedUnit)))
                {
                    var kickParams = new ActionKickUnit.KickActionParams
                    {
                        attackerUnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit,
                        defenderUnitUniqId = targetId
                    };

                    // Uses the same kick parameter type as TryAttack; only the action type
                    // differs.
                    GameState.Instance.ActionSender.SendAction(ActionType.UnitShoot, kickParams);
                }
        }

        // Пытаемся отправить юнита на новый хекс
        private void TryMove(Hex to)
        {
            // Only the second item of the pair is sent. A null pair sends nothing.
            var pair = Helper.MakeMovePair(to);

            if (pair == null) return;

            GameState.Instance.ActionSender.SendAction(ActionType.UnitMove, pair.Item2);
        }
    }
}
