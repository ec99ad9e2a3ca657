using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using static Assets.Logic.LogicBushido.Data.CampaignData;

namespace Assets.Logic.LogicBushido.SinglePlayer.SinglePlayerConditions
{
    /// <summary>
    /// Evaluates one mission script condition against the current single-player room. The payload
    /// shape depends on the condition type:
    /// IsUnitDead, IsUnitInjured, IsUnitFullHp, IsAttack: UnitConditionData (the unit);
    /// IsRoundStarted: PlayerConditionData.RoundNumber; IsTurnStarted: PlayerConditionData (the
    /// unit whose turn it is, from round RoundNumber on); IsUnitOnHex: UnitOnHexConditionData;
    /// IsAllyUnitOnHex: HexData (any unit of the player); IsNeighbor: TwoStringParamData (two unit
    /// ids); IsConditionComplete/InComplete: StringParams (the condition key); IsVariableValue:
    /// TwoStringParamData (name, value); IsUserConcreteCardUsed/NotUsed: IntParams (the card's
    /// AbilityType); CheckStat: StringIntParams (stat name and value of the unit whose turn it is).
    /// The player conditions, the "User" ones, look at the human player, not at the computer.
    /// </summary>
    public static class SinglePlayerConditionController
    {
        public static bool IsConditionComplete(ConditionData data)
        {
            var room = GameState.Instance.CurrentRoom;
            var map = room.GetMap();
            switch (data.conditionType)
            {
                case ConditionType.IsUnitDead:
                    return map.IsUnitDie(GetData<UnitConditionData>(data.Data).UniqId);
                case ConditionType.IsRoundStarted:
                    return room.RoundNow >= GetData<PlayerConditionData>(data.Data).RoundNumber;
                case ConditionType.IsTurnStarted:
                {
                    var turn = GetData<PlayerConditionData>(data.Data);
                    return room.SelectedUnit == turn.UnitId && room.RoundNow >= turn.RoundNumber;
                }
                case ConditionType.IsPlayerKillAllUnitsAI:
                    return room.PlayerKillAllUnitsAI();
                case ConditionType.IsAllMyUnitsDead:
                    return room.AllMyUnitsDead();
                case ConditionType.IsUnitOnHex:
                {
                    var onHex = GetData<UnitOnHexConditionData>(data.Data);
                    return !map.IsUnitDie(onHex.UniqId) && map.GetUnitHex(onHex.UniqId) == onHex.Hex;
                }
                case ConditionType.IsUnitInjured:
                {
                    var unit = GetLiveUnit(GetData<UnitConditionData>(data.Data).UniqId);
                    return unit != null && unit.GetGameStat("Toughness") < room.GetStatForUnit(unit.UniqId, "Toughness");
                }
                case ConditionType.IsUnitFullHp:
                {
                    var unit = GetLiveUnit(GetData<UnitConditionData>(data.Data).UniqId);
                    return unit != null && unit.GetGameStat("Toughness") >= room.GetStatForUnit(unit.UniqId, "Toughness");
                }
                case ConditionType.IsUserCardUsed:
                    return room.IsAbilityUsed(GetPlayerId());
                case ConditionType.IsConditionComplete:
                    return ((SinglePlayerRoom)room).IsConditionComplete(GetData<StringParams>(data.Data).Param);
                case ConditionType.IsConditionInComplete:
                    return ((SinglePlayerRoom)room).IsConditionInComplete(GetData<StringParams>(data.Data).Param);
                case ConditionType.IsVariableValue:
                {
                    var variable = GetData<TwoStringParamData>(data.Data);
                    return ((SinglePlayerRoom)room).GetVariable(variable.Param1) == (variable.Param2 ?? string.Empty);
                }
                case ConditionType.IsNeighbor:
                {
                    var units = GetData<TwoStringParamData>(data.Data);
                    var first = map.GetUnitHex(units.Param1);
                    var second = map.GetUnitHex(units.Param2);
                    return first != null && second != null && !map.IsUnitDie(units.Param1) && !map.IsUnitDie(units.Param2)
                           && MapData.GetDistanceBetweenHex(first, second) == 1;
                }
                case ConditionType.IsUserConcreteCardUsed:
                    return room.IsAbilityUsed(GetPlayerId(), (AbilityType)GetData<IntParams>(data.Data).Param);
                case ConditionType.IsUserConcreteCardNotUsed:
                    return !room.IsAbilityUsed(GetPlayerId(), (AbilityType)GetData<IntParams>(data.Data).Param);
                case ConditionType.CheckStat:
                {
                    var stat = GetData<StringIntParams>(data.Data);
                    var unit = room.GetSelectedUnit;
                    return unit != null && unit.GetGameStat(stat.Param1) == stat.Param2;
                }
                case ConditionType.IsAttack:
                {
                    var unit = GetLiveUnit(GetData<UnitConditionData>(data.Data).UniqId);
                    return unit != null && (unit.GetState() == UnitState.Kick || unit.GetState() == UnitState.Shoot);
                }
                case ConditionType.IsAllyUnitOnHex:
                {
                    var hex = GetData<HexData>(data.Data).Hex;
                    return map.IsUnitOnHex(hex) && map.GetUnitOnHex(hex).OwnerId == GetPlayerId();
                }
                default:
                    return false;
            }
        }

        /// <summary>
        /// The human player's id: the room's user that is not the computer.
        /// </summary>
        private static string GetPlayerId()
        {
            return GameState.Instance.CurrentRoom.GetAnotherUserId(SinglePlayerRoom.AIUserID);
        }

        private static Unit GetLiveUnit(string uniqId)
        {
            var map = GameState.Instance.DynamycMap;
            return map.IsUnitDie(uniqId) ? null : map.GetUnitByUniqId(uniqId);
        }

        /// <summary>
        /// Mission data read from JSON holds its payloads as JSON objects; one built in code holds
        /// the typed object itself.
        /// </summary>
        private static T GetData<T>(object data)
        {
            return data is T ? (T)data : Utils.DeSerialize<T>(data.ToString());
        }
    }
}
