/*
 * An IAchievement that tracks nothing: stat changes and checks do nothing, creation returns null,
 * every current count is -1 and every achievement reports complete.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Interfaces;

    public class EmptyAchievement : IAchievement
    {
        public void ChangeAchieveStats(AchieveStats stat, int value)
        {
        }

        public CrossAchievement CreateAchievement(Achievement achievementId)
        {
            return null;
        }

        public void CheckUserAchievements()
        {
        }

        public int GetAchievementCurrent(Achievement achievement)
        {
            return -1;
        }

        public bool IsAchievementComplete(Achievement achievementId)
        {
            return true;
        }
    }
}
