/*
 * Campaign rewards: units in a string-keyed map, cards and chests as string-to-string maps, and
 * lists of kamon and paint ids.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterCampaignRewardData
    {
        public Dictionary<string, UnitDynamicData> Units;
        public Dictionary<string, string> Cards;
        public List<string> Kamons;
        public List<string> Paints;

        public Dictionary<string, string> Chests; 
    }
}
