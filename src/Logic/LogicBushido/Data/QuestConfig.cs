/*
 * Holds the quest configuration: the list of daily quest definitions and the list of quest type
 * definitions.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Newtonsoft.Json;

using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.DailyQuests;


namespace Assets.Logic.LogicBushido.Data
{
    public class QuestConfig
    {
        public List<DailyQuestStatic> QuestsList;
        public List<QuestsTypeStatic> QuestsTypes;
    }
}
