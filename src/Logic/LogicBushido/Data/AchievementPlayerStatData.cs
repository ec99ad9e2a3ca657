/*
 * A player's running counter for one achievement stat.
 */
using Assets.Logic.LogicBushido.Interfaces;

namespace Assets.Logic.LogicBushido.Data
{
    public class AchievementPlayerStatData
    {
        public AchieveStats AchievementStat;
        public int StatCounter;
    }
}
