/*
 * Holds a quest update: the current daily quests, the ids of completed quests, and a coin amount.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Newtonsoft.Json;

using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.DailyQuests;


namespace Assets.Logic.LogicBushido.Data
{
    public class QuestUpdateInfo
    {
        public UpdateDailyQuestData CurrentQuests;
        public List<string> CompletedQuests;
        public int Coins;
    }
}
