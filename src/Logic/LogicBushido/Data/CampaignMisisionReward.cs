/*
 * A reward bundle: an id and a list of rewards, each a type plus a string Data. Types start at 1,
 * so a default Reward's Type 0 matches no member.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using System.Collections.Generic;

    public class CampaignMisisionReward
    {
        public string id;
        public List<Reward> Rewards;

        public enum RewardType
        {
            Unit = 1,
            Card = 2,
            Paint = 3,
            Kamon = 4,
            Coins = 5,
            Chest = 6
        }

        public struct Reward
        {
            public RewardType Type;
            public string Data;
        }
    }
}
