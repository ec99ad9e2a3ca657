/*
 * Coin count and points attached to an achievement.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class AchievementData
    {
        public int CoinsCount;
        public int Points;
    }
}
