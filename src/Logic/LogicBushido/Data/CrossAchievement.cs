/*
 * Pairs an achievement id with its display name, description and achieved flag, and gives the
 * target count each achievement needs. Creating an achievement is handed to
 * GameState.Instance.Achievement, so the result depends entirely on that object; EmptyAchievement,
 * for example, returns null.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Core;

    public class CrossAchievement
    {
        public Achievement m_eAchievementID;

        public string m_strName;

        public string m_strDescription;

        public bool m_bAchieved;

        public CrossAchievement(Achievement achievementID, string name, string desc, bool achieve)
        {
            this.m_eAchievementID = achievementID;
            this.m_strName = name;
            this.m_strDescription = desc;
            this.m_bAchieved = false;
        }

        /// <summary>
        /// Delegates creation to GameState.Instance.Achievement and returns its result unchanged.
        /// </summary>
        public static CrossAchievement CreateAchievement(Achievement achievementID)
        {
            return GameState.Instance.Achievement.CreateAchievement(achievementID);
        }

        /// <summary>
        /// Maps each tiered achievement to the count that completes it, such as 500 for ACH_500_DMG
        /// or 50 for ACH_LONE_TIGER_50, while one-off ones such as the campaign and 1VS
        /// achievements need 1. Any achievement without a case returns -1, so a new achievement
        /// needs a case here to get a real target.
        /// </summary>
        public static int GetMaxCountForAchievement(Achievement achievement)
        {
            switch (achievement)
            {
                case Achievement.ACH_500_DMG:
                    return 500;

                case Achievement.ACH_1000_DMG:
                    return 1000;

                case Achievement.ACH_3000_DMG:
                    return 3000;

                case Achievement.ACH_FLAWLESS_VICTORY_1:
                    return 1;

                case Achievement.ACH_FLAWLESS_VICTORY_5:
                    return 5;

                case Achievement.ACH_FLAWLESS_VICTORY_15:
                    return 15;

                case Achievement.ACH_LONE_TIGER_10:
                    return 10;

                case Achievement.ACH_LONE_TIGER_50:
                    return 50;

                case Achievement.ACH_LONE_TIGER_100:
                    return 100;

                case Achievement.ACH_HANDOFDESTINY_10:
                    return 10;

                case Achievement.ACH_HANDOFDESTINY_50:
                    return 50;

                case Achievement.ACH_HANDOFDESTINY_100:
                    return 100;

                case Achievement.ACH_CAMP_CUTTHROATS:
                    return 1;

                case Achievement.ACH_CAMP_SAMURAI:
                    return 1;

                case Achievement.ACH_COINS_500:
                    return 500;

                case Achievement.ACH_COINS_1000:
                    return 1000;

                case Achievement.ACH_COINS_5000:
                    return 5000;

                case Achievement.ACH_KILLBYRANGE_10:
                    return 10;

                case Achievement.ACH_KILLBYRANGE_50:
                    return 50;

                case Achievement.ACH_KILLBYRANGE_200:
                    return 200;

                case Achievement.ACH_1VS3:
                    return 1;

                case Achievement.ACH_1VS5:
                    return 1;

                case Achievement.ACH_1VS8:
                    return 1;

                case Achievement.ACH_KILLBYMELEE_10:
                    return 10;

                case Achievement.ACH_KILLBYMELEE_50:
                    return 50;

                case Achievement.ACH_KILLBYMELEE_200:
                    return 200;

                case Achievement.ACH_PEASANTKILLSAMURAI:
                    return 10;
            }
            return -1;
        }
    }
}
