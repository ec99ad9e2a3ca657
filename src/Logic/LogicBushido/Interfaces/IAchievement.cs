/*
 * Updates achievement counters, creates a CrossAchievement per Achievement, checks user progress,
 * and reports each achievement's current value and completion.
 */
using Assets.Logic.LogicBushido.Data;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public interface IAchievement
    {
        void ChangeAchieveStats(AchieveStats stat, int value);
        CrossAchievement CreateAchievement(Achievement achievementId);
        void CheckUserAchievements();
        int GetAchievementCurrent(Achievement achievement);
        bool IsAchievementComplete(Achievement achievementId);
    }
}
