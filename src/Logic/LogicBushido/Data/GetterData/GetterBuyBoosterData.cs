/*
 * Result of buying a booster: coin count, booster list, campaign progress list and the booster id.
 */
using System.Collections.Generic;

using Assets.Logic.LogicBushido.Data.Shop;
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterBuyBoosterData
    {
        public int Coins;
        public List<BoosterData> Boosters;
        public List<PlayerCampaignData> Campaigns;
        public string BoosterId;
    }
}
