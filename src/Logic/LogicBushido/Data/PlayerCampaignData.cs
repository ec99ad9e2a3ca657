/*
 * Holds a player's progress in one campaign: its id, the ids of passed missions, the difficulties
 * passed, and saved states keyed by int. All collections start empty rather than null.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.DailyQuests;

#pragma warning disable 109
namespace Assets.Logic.LogicBushido.Data
{
        public class PlayerCampaignData
    {
        public int CampaignId;
        public List<int> PassedMission = new List<int>();
        public List<Dificulty> PassedDificulty = new List<Dificulty> ();
        public Dictionary<int, CampaignSaveStruct> States = new Dictionary<int, CampaignSaveStruct> ();
    }  
}
#pragma warning restore 109
