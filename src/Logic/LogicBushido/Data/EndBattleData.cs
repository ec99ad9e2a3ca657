/*
 * Carries the result of a finished battle: whether it was a draw and who won, the room, battle
 * time, rating, experience and coin rewards, level-up and quest updates, and the win streak.
 * ArenaData stays null unless arena results are set.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Data
{
    public class EndBattleData
    {
        public bool IsDraw;
        public string WinnerId;
        public string RoomId;
        public int BattleTime;
        public int RatingPoints;
        public int GainExp;
        public int WinBonus;
        public int LoseBonus;
        public int CoinsForWin;
        public Dictionary<string, int> Exp;
        public EndBattleLevelUpData LevelUpInfo;
        public bool IsUpdateDate;
        public QuestUpdateInfo QuestData;
        public DateTime LastBattleTime;
        public int WinCountStrike;
        public ArenaFinishBattleData ArenaData = null;
    }
}
