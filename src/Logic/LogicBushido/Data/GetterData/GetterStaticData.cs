/*
 * Bundles static game data: config, maps, rating, campaigns, arena, quests and chest images. These
 * are the same types that Game holds in its matching fields.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Shop;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterStaticData
    {
        public ConfigData ConfigData;
        public MapsStorage MapsData;
        public RatingConfig RatingData;
        public CampaignData Campaigns;
        public ArenaData Arena;
        public QuestConfig QuestData;
        public Dictionary<string, string> ChestsImages; 

    }
}
