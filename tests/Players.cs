/*
 * Supplies scripted players for the battle tests: each factory returns a function that takes the
 * current room, sends one action through the room or GameState.Instance.ActionSender, and returns
 * true. Fighter picks its action each time it is called: a shot, a move into melee, a move towards
 * the enemy, or the end of the turn. Move is the shared helper that sends a unit's path. Idler
 * ends each turn, and Surrenderer gives up.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.SinglePlayer.AI;

namespace Tests
{
    /// <summary>Plain human strategies, made of the moves the battle screen offers.</summary>
    public static class Players
    {
        /// <summary>
        /// Shoot if it can, else walk into the nearest enemy it can reach, else walk towards one, and end the
        /// turn when that is done (at most three actions a turn).
        /// </summary>
        public static System.Func<RoomBushido, bool> Fighter()
        {
            // Counts the calls made in each turn, keyed by turn number; each Fighter() call gets
            // its own dictionary through the closure.
            var acted = new Dictionary<int, int>();
            return room =>
            {
                // For a new turn TryGetValue leaves n at 0, so n is the number of earlier actions
                // this turn: the first call sees 0, the fourth sees 3.
                acted.TryGetValue(room.TurnNo, out var n);
                acted[room.TurnNo] = n + 1;
                var unit = room.GetSelectedUnit;
                var map = GameState.Instance.DynamycMap;
                var sender = GameState.Instance.ActionSender;
                // The fourth call of a turn, a dead unit or one with no Agility left ends the turn
                // instead of acting.
                if (n >= 3 || !unit.IsLive || unit.GetGameStat("Agility") == 0)
                {
                    room.SendStartNewRound();
                    return true;
                }
                // A ranged unit only shoots when no enemy stands next to its cell.
                if (unit.IsRange && map.GetNeighboursEnemy(unit, map.GetUnitCell(unit.UniqId)).Count == 0)
                {
                    var shot = AIHelper.GetPossibleShotList().FirstOrDefault(x => map.GetUnitByUniqId(x).IsLive);
                    if (shot != null)
                    {
                        sender.SendAction(ActionType.UnitShoot, new ActionKickUnit.KickActionParams { attackerUnitUniqId = unit.UniqId, defenderUnitUniqId = shot });
                        return true;
                    }
                }
                var unitHex = map.GetUnitHex(unit.UniqId);
                var melee = AIHelper.GetPossibleMeleeAttackList().FirstOrDefault(x => map.GetUnitByUniqId(x).IsLive);
                if (melee != null)
                {
                    // The path is limited by Agility; an empty Track means the target can't be
                    // reached, so control falls through to the approach below.
                    var path = room.FindPath(unitHex, map.GetUnitHex(melee), unit.GetGameStat("Agility"));
                    if (path.Track.Count > 0)
                    {
                        Move(unit.UniqId, path);
                        return true;
                    }
                }
                // The approach is only tried as the first action of a turn.
                if (!unit.IsRange || n == 0)
                {
                    var enemies = map.GetEnemyUnitHexForUnit(unit);
                    var moves = room.GetAvailableMoveHexes();
                    if (enemies.Count > 0 && moves.Count > 0 && n == 0)
                    {
                        // Picks the reachable hex nearest to any enemy, with ties broken by X and
                        // then Y so the choice is repeatable: two hexes 2 away at (2,0) and (1,3)
                        // give (1,3).
                        var best = moves.OrderBy(h => enemies.Min(e => MapData.GetDistanceBetweenHex(h, e))).ThenBy(h => h.X).ThenBy(h => h.Y).First();
                        // A melee unit always takes that hex; a ranged one only if it ends up
                        // closer to the first enemy than it is now.
                        if (MapData.GetDistanceBetweenHex(best, enemies[0]) < MapData.GetDistanceBetweenHex(unitHex, enemies[0]) || unit.IsRange == false)
                        {
                            Move(unit.UniqId, room.FindPath(unitHex, best, unit.GetGameStat("Agility")));
                            return true;
                        }
                    }
                }
                room.SendStartNewRound();
                return true;
            };
        }

        /// <summary>
        /// Sends a UnitMove for the unit, owned by this client's player.
        /// </summary>
        public static void Move(string unitId, Assets.Logic.LogicBushido.Data.PathTrack path)
        {
            GameState.Instance.ActionSender.SendAction(ActionType.UnitMove, new MoveActionParams
            {
                OwnerId = GameState.Instance.MyId,
                UnitUniqId = unitId,
                Path = path
            });
        }

        /// <summary>Ends every turn at once.</summary>
        public static System.Func<RoomBushido, bool> Idler()
        {
            return room =>
            {
                room.SendStartNewRound();
                return true;
            };
        }

        /// <summary>Surrenders at its first turn, as the battle screen's button does in an event campaign.</summary>
        public static System.Func<RoomBushido, bool> Surrenderer()
        {
            return room =>
            {
                // The room is told first, then the Surrender action names this player.
                room.IWantSurrender();
                GameState.Instance.ActionSender.SendAction(ActionType.Surrender, new StringParams { Param = GameState.Instance.MyId });
                return true;
            };
        }
    }
}
