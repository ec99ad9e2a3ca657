/*
 * Chooses the hex the selected bot unit moves to and returns it as a UnitMove action, or null when
 * it should stay. MakeMoveAction installs a room clone in GameState while scoring, because
 * GetMoveActionPair reads and passes on GameState.Instance.CurrentRoom. Afterwards it installs a
 * second clone taken beforehand. GetMoveActionPair takes candidate hexes from one base component,
 * scores them with the other components, blends the scores with fixed weights and paths to the
 * best hex within the unit's Agility. Ranged and melee units use different components and weights.
 */
using System.Linq;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using UnityEngine;

namespace Assets.Logic.LogicBushido.BotComponents
{
    public class MoveActionMaker
    {
        /// <summary>
        /// Each component is created once and reused on every call; the room, unit id and candidate
        /// hexes are passed in through GetHexesPriority each time.
        /// </summary>
        private ConvergensComponent convergensComponent=new ConvergensComponent();
        private EnemyShootPositionComponent enemyShootPositionComponent= new EnemyShootPositionComponent();
        private RangeMoveDebufComponent rangeMoveDebufComponent= new RangeMoveDebufComponent();
        private MovementDebufComponent movementDebufComponent = new MovementDebufComponent();
        private RangeConvergensComponent rangeConvergensComponent = new RangeConvergensComponent();
        private ShootPositionComponents shootPositionComponents = new ShootPositionComponents();
        private TacticalPositionComponent tacticalPositionComponent = new TacticalPositionComponent();
        private ClearShootComponent clearShootComponent = new ClearShootComponent();
        private CanMakeResultShootComponent canMakeResultShootComponent=new CanMakeResultShootComponent();

        public Pair<ActionType, object> MakeMoveAction()
        {
            // The room installed at the end is a clone taken before scoring, so whatever scoring
            // does to the room it used is not left as the current room.
            RoomBushido  oldRoom = GameState.Instance.CurrentRoom.Clone();
            RoomBushido roomBushido = GameState.Instance.CurrentRoom.Clone();
            GameState.Instance.CurrentRoom = roomBushido;
            Pair<ActionType, object> moveActionPair = GetMoveActionPair(roomBushido);
            GameState.Instance.CurrentRoom = oldRoom;

            return moveActionPair;
        }

        private Pair<ActionType, object> GetMoveActionPair(RoomBushido serRoom)
        {
            var unit = GameState.Instance.CurrentRoom.GetSelectedUnit;
            var unitHex = GameState.Instance.DynamycMap.GetUnitHex(unit);

            // Whether the unit is ranged is read from its config entry by UnitCode.
            if (Game.I.Config.Units[unit.UnitCode].IsRange)
            {
                float rangeMaganerkoeffiz = 0.5f;
                var shotPositionsHexes = shootPositionComponents.GetHexesPriority(GameState.Instance.CurrentRoom,unit.UniqId, GameState.Instance.CurrentRoom.GetAvailableMoveHexes());
                var canResultShootPosition = canMakeResultShootComponent.GetHexesPriority(GameState.Instance.CurrentRoom,unit.UniqId, GameState.Instance.CurrentRoom.GetAvailableMoveHexes());                                                           
                // When no hex allows a result shot, the unit approaches through
                // RangeConvergensComponent instead, and the base weight drops from 0.5 to 0.1.
                if (canResultShootPosition.Count==0)
                {
                    rangeMaganerkoeffiz = 0.1f;
                    shotPositionsHexes = rangeConvergensComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, GameState.Instance.CurrentRoom.GetAvailableMoveHexes());
                }
                // The later components score only these candidate hexes, so a hex the base
                // component left out can never be chosen.
                var hexList = shotPositionsHexes.Keys.ToList();
                var enemyShootPositionsHexes = enemyShootPositionComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, hexList);

                var rangeMoveDebufsHexes = rangeMoveDebufComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, hexList);
                var clearShotHexes = clearShootComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, hexList);
                var movementDebufHexes = movementDebufComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, hexList);
                // The tactical component gets its own clone of the scored room.
                var tacticalHexes = tacticalPositionComponent.GetHexesPriority(serRoom.Clone(), unit.UniqId, hexList);

                var middleResult = new Dictionary<Hex, float>();
                foreach (var hex in hexList)
                {
                    // A hex missing from a non-empty result-shot map gets 0 base score. Example:
                    // base 1, result-shot 1, cover 0.5, clear shot 1, tactical 0.2 and range
                    // debuff 0.4 give 0.5 + 0.1 + 0.4 + 0.01 - 0.14 = 0.87.
                    middleResult.Add(hex, GetHexValue(shotPositionsHexes, hex) * rangeMaganerkoeffiz*
                        (canResultShootPosition.Count == 0 ? 1f : GetHexValue(canResultShootPosition, hex))+
                                          GetHexValue(enemyShootPositionsHexes, hex) * 0.2f +
                                               GetHexValue(clearShotHexes, hex) * 0.4f +
                                          GetHexValue(tacticalHexes, hex) * 0.05f -
                                          GetHexValue(rangeMoveDebufsHexes, hex) * 0.35f);
                }
                if (middleResult.Count == 0)
                    return null;

                // The order is ascending, so Last is the highest score; among equal scores, the
                // one enumerated last wins.
                var sortedArray = middleResult.OrderBy(x => x.Value);
                var path = GameState.Instance.CurrentRoom.FindPath(unitHex, sortedArray.Last().Key, unit.GetGameStat("Agility"));
                // A one-entry track is treated as no move to make.
                if (path.Track.Count == 1)
                    return null;
                var moveActionParams = new MoveActionParams
                {
                    OwnerId = GameState.Instance.MyId,
                    Path = path,
                    UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit
                };

                return new Pair<ActionType, object>(ActionType.UnitMove, moveActionParams);
            }

            // Melee units start from the tactical component over every reachable hex.
            var moveDebufHex = tacticalPositionComponent.GetHexesPriority(serRoom.Clone(), unit.UniqId, GameState.Instance.CurrentRoom.GetAvailableMoveHexes());
            // With only one scored hex, a unit already next to an enemy stays put; otherwise it
            // approaches through ConvergensComponent.
            if (moveDebufHex.Count == 1)
            {
                if (GameState.Instance.DynamycMap.GetCellByHex(unitHex).GetNeighboursHexs().Any(x => GameState.Instance.DynamycMap.IsUnitOnHex(x) && GameState.Instance.DynamycMap.GetUnitOnHex(x).IsEnemy(unit)))
                {
                    return null;
                }
                    moveDebufHex = convergensComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, GameState.Instance.CurrentRoom.GetAvailableMoveHexes());
            }

            var hexList2 = moveDebufHex.Keys.ToList();
            var enemyShootPositionsHexes2 = enemyShootPositionComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, hexList2);
            var movementDebufHexes2 = movementDebufComponent.GetHexesPriority(GameState.Instance.CurrentRoom, unit.UniqId, hexList2);

            var middleResult2 = new Dictionary<Hex, float>();
            foreach (var hex in hexList2)
            {
                // Cover from ranged enemies raises the score and route exposure lowers it.
                // Example: tactical 1, movement debuff 0.5 and cover 0.25 give 0.5 - 0.1 + 0.1 =
                // 0.5.
                middleResult2.Add(hex, GetHexValue(moveDebufHex, hex)* 0.5f -
                                      GetHexValue(movementDebufHexes2, hex) * 0.2f+
                                      GetHexValue(enemyShootPositionsHexes2, hex) * 0.4f);
            }

            if (middleResult2.Count == 0)
                return null;

            var sortedArray2 = middleResult2.OrderBy(x => x.Value);

            // The path again starts from the unit's current hex and is limited by its Agility; a
            // one-entry track again means no move.
            PathTrack path2 = GameState.Instance.CurrentRoom.FindPath(GameState.Instance.DynamycMap.GetUnitHex(unit),
                sortedArray2.Last().Key, unit.GetGameStat("Agility"));
            if (path2.Track.Count == 1)
                return null;

            var moveActionParams2 = new MoveActionParams
            {
                OwnerId = GameState.Instance.MyId,
                Path = path2,
                UnitUniqId = GameState.Instance.CurrentRoom.SelectedUnit
            };

            return new Pair<ActionType, object>(ActionType.UnitMove, moveActionParams2);
        }



        /// <summary>
        /// A hex missing from a component's map counts as 0, so that component neither adds to nor
        /// subtracts from the hex's total.
        /// </summary>
        private float GetHexValue(Dictionary<Hex, float> shotPositionsHexes, Hex hex)
        {
            return (!shotPositionsHexes.ContainsKey(hex)) ? 0 : shotPositionsHexes[hex];
        }    
    }
}
