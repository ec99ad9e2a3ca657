/*
 * Builds, for one player, a list of quest-condition counts read from the current room's battle
 * state at call time. Each value of QuestConditionType gets its own entry. Most cases look up a
 * per-player collection on GameState.Instance.CurrentRoom and fall back to 0 when the player has
 * no entry. QuestConditionStruct pairs a condition type with its count, and UpdateDailyQuestData
 * carries a replace date with a list of player quests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;

namespace Assets.Logic.LogicBushido.DailyQuests
{
    public class QuestConditionCounter
    {
        /// <summary>
        /// Walks the values in the order Enum.GetValues returns them, so the result has exactly one
        /// entry per returned value, including types with no case of their own.
        /// </summary>
        public static List<QuestConditionStruct> GetConditionList(string userId)
        {
            var result = new List<QuestConditionStruct>();

            foreach (QuestConditionType questConditionType in Enum.GetValues(typeof(QuestConditionType)))
            {
                switch (questConditionType)
                {
                        case QuestConditionType.UseOrder:
                        {
                            // Counts every card the player used, whatever its kind; a player
                            // absent from UsedCards gets 0.
                            result.Add(new QuestConditionStruct(questConditionType, GameState.Instance.CurrentRoom.UsedCards.ContainsKey(userId) ? GameState.Instance.CurrentRoom.UsedCards[userId].Count : 0));
                            break;
                        }
                        case QuestConditionType.WinBattle:
                        {
                            // Convert.ToInt32 turns the equality into 1 for the winner and 0 for
                            // anyone else.
                            result.Add(new QuestConditionStruct(questConditionType, Convert.ToInt32(GameState.Instance.CurrentRoom.GetWinnerId().Equals(userId))));
                            break;
                        }
                        case QuestConditionType.FarmMoral:
                        {
                            // Morale of 10 or less reports 0, and above 10 the full amount is
                            // reported, not the excess: 10 gives 0, 11 gives 11.
                            result.Add(new QuestConditionStruct(questConditionType, GameState.Instance.CurrentRoom.AddedMoral.ContainsKey(userId) ? GameState.Instance.CurrentRoom.AddedMoral[userId] - 10 <= 0 ? 0 : GameState.Instance.CurrentRoom.AddedMoral[userId] : 0));
                            break;    
                        }
                        case QuestConditionType.DamageDeal:
                        {
                            result.Add(new QuestConditionStruct(questConditionType, GameState.Instance.CurrentRoom.DamageDealed.ContainsKey(userId) ? GameState.Instance.CurrentRoom.DamageDealed[userId] : 0));
                            break;
                        }
                        case QuestConditionType.RaitingWin:
                        {
                            // Gives 1 only when the player won and the room is not a casual game,
                            // so a casual win gives 0 here but 1 for WinBattle.
                            result.Add(new QuestConditionStruct(questConditionType, Convert.ToInt32(GameState.Instance.CurrentRoom.GetWinnerId().Equals(userId) && !GameState.Instance.CurrentRoom.IsCasualGame())));
                            break;
                        }
                    case QuestConditionType.KillEnemyUnit:
                        {
                            // Counts the opponent's dead units, found through GetAnotherUserId,
                            // rather than the player's own losses.
                            result.Add(new QuestConditionStruct(questConditionType, GameState.Instance.CurrentRoom.GetDeadUnitsList().ContainsKey(GameState.Instance.CurrentRoom.GetAnotherUserId(userId)) ? GameState.Instance.CurrentRoom.GetDeadUnitsList()[GameState.Instance.CurrentRoom.GetAnotherUserId(userId)].Count : 0));
                            break;
                        }
                    case QuestConditionType.UseUnitAbilities:
                        {
                            // Keeps only used cards whose config entry, looked up by StaticId, has
                            // IsUnitCard set.
                            result.Add(new QuestConditionStruct(questConditionType, GameState.Instance.CurrentRoom.UsedCards.ContainsKey(userId) ? GameState.Instance.CurrentRoom.UsedCards[userId].Where(x => Game.I.Config.Cards[x.StaticId].IsUnitCard).ToList().Count : 0));
                            break;
                        }
                        case QuestConditionType.BattleFinished:
                        {
                            // Always 1, so every call counts one finished battle.
                            result.Add(new QuestConditionStruct(questConditionType, 1));
                            break;
                        }
                        default:
                        {
                            // Condition types without a case always report 0.
                            result.Add(new QuestConditionStruct(questConditionType, 0));
                            break;
                        }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Mutable value type; both fields are public and set by the constructor.
    /// </summary>
    public  struct QuestConditionStruct
    {
        public QuestConditionStruct(QuestConditionType type, int count)
        {
            Type = type;
            ConditionCount = count;
        }

        public QuestConditionType Type;
        public int ConditionCount;
    }

    public class UpdateDailyQuestData
    {
        public DateTime ReplaceDate;
        public List<PlayerQuests> Quests;
    }
}
