/*
 * One achievement reward as a numeric type and a count.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class AchievementRewardData
    {
        public int RewardType;
        public int RewardCount;
    }
}
