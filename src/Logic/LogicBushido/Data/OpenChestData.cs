/*
 * Result of opening a chest: a list of rewards plus experience data. Each reward has a RewardType
 * and an untyped Data object that readers must cast. Combined defaults to None, which is -1, so
 * the next members are 0 and 1.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class OpenChestData
    {
        public List<RewardData> Rewards;
        public EndBattleLevelUpData Experience;

        public class RewardData
        {
            public RewardType Type;
            public object Data;
            public CombinedElements Combined = CombinedElements.None;
        }

        public enum CombinedElements
        {
            None = -1,
            BusterCoins,
            BusterPackCoins
        }

        public struct RewardCardData
        {
            public string CardId;
            public string CardCode;
        }

        public enum RewardType
        {
            Coins,
            Experience,
            Paint,
            Kamon,
            Booster,
            Unit,
            Card,
            Dust
        }
    }
}
