/*
 * Data holders for a coin and achievement reward, and for a campaign shop entry with an item type,
 * a unit, a card code and a cost.
 */
using System;

namespace Assets.Scripts.Data {
    public class AchievementReward {
        public Int32 Coins;
        public Int32 AchievementId;

        public Logic.LogicBushido.Data.CrossAchievement GetCrossAchievement() {
            // Casts the stored integer id to the Achievement enum and builds a CrossAchievement
            // from it.
            return Logic.LogicBushido.Data.CrossAchievement.CreateAchievement((Logic.LogicBushido.Data.Achievement)AchievementId);
        }
    }

    public class CampaignShopItem {
        public ItemType ItemType;
        public Logic.LogicBushido.Data.Units.UnitDynamicData Unit;
        public String CardCode;
        public String UId;
        public Boolean canBuy;

        public Int32 Cost;

        public CampaignShopItem() {
            // Each new item gets a fresh GUID string id and starts out buyable.
            UId = Guid.NewGuid().ToString();
            canBuy = true;
        }
    }
}
