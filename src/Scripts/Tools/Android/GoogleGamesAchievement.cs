/*
 * Keeps achievement progress in step with the player's AchievementsStats. ChangeAchieveStats edits
 * one stat, marks the stats as unsaved and runs CheckUserAchievements at once, while Update later
 * sends the whole stats object to the server. CheckUserAchievements walks every Achievement value
 * and reads its stat through GetAchievementCurrent. It skips achievements already completed or
 * whose stat has not moved, completes those at their maximum, and reports percent progress to
 * Social. _completed and _lastCurrent belong to the instance, so each new controller rebuilds them
 * from the stats in Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Tools.Android
{
    /// <summary>
    /// Achievements on Android. Progress lives in the player's AchievementsStats, which are saved
    /// to the server in batches; an achievement whose stat reaches its maximum is completed and
    /// its reward is asked from the server once. Google Play Games (the active Social platform)
    /// is told of progress only while its user is signed in.
    /// </summary>
    public class GoogleGamesAchievement : MonoBehaviour, IAchievement
    {
        /// <summary>
        /// Achievements this instance has seen at their maximum; entries are only added, and
        /// IsAchievementComplete answers from this list alone.
        /// </summary>
        private readonly List<Achievement> _completed = new List<Achievement>();
        /// <summary>
        /// Stat value each achievement had at its last check; an achievement with no entry has not
        /// been checked yet, so the first pass handles every one.
        /// </summary>
        private readonly Dictionary<Achievement, int> _lastCurrent = new Dictionary<Achievement, int>();
        /// <summary>
        /// Set by ChangeAchieveStats and cleared only when Update sends the save.
        /// </summary>
        private bool _needStoreStat = false;
        /// <summary>
        /// Seconds since the last save; it keeps counting while nothing is unsaved, so a change
        /// after a long quiet spell is saved on the next frame.
        /// </summary>
        private float _timeGarbage = 0f;
        private static GoogleGamesAchievement _instance;

        private void Awake()
        {
            // The login hands each new controller to GameState, so the new one stays and an older one goes.
            if (_instance != null && _instance != this)
                Destroy(_instance.gameObject);
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
            // Rebuilds _completed and _lastCurrent from the stats already loaded, so achievements
            // finished earlier count as complete again.
            CheckUserAchievements();
        }

        private void Update()
        {
            // Stat changes are saved at most once every four seconds, in one ChangeAchievementStat.
            _timeGarbage += Time.deltaTime;
            // Example: changes made 1 and 2 seconds after a save travel together in the one call
            // sent once more than 4 seconds have passed.
            if (_needStoreStat && _timeGarbage > 4.0f)
            {
                _timeGarbage = 0;
                _needStoreStat = false;
                GameState.Instance.Emiter.ChangeAchievementStat(Game.I.Me.AchievementsStats);
            }
        }

        public void ChangeAchieveStats(AchieveStats stat, int value)
        {
            // Set before the switch, so any call leads to a save, even for a stat the switch does
            // not handle.
            _needStoreStat = true;
            var stats = Game.I.Me.AchievementsStats;
            switch (stat)
            {
                // Flag stats ignore value, while counters add it as a delta: 120 damage on a
                // TotalDamageDealed of 400 gives 520.
                case AchieveStats._1vs3: stats._1vs3 = true; break;
                case AchieveStats._1vs5: stats._1vs5 = true; break;
                case AchieveStats._1vs8: stats._1vs8 = true; break;
                case AchieveStats._coinsGet: stats.CoinsGet += value; break;
                case AchieveStats._odavaraComplete: stats.OdawaraComplete = true; break;
                case AchieveStats._cutthroatsComplete: stats.CutthroatsComplete = true; break;
                case AchieveStats._samuraiComplete: stats.SamuraiComplete = true; break;
                case AchieveStats._flawlessVictoryCount: stats.FlawlessVictoryCount += value; break;
                case AchieveStats._handOfDestinyCount: stats.HandOfDestinyCount += value; break;
                case AchieveStats._killByMelee: stats.KillByMelee += value; break;
                case AchieveStats._killByRange: stats.KillByRange += value; break;
                case AchieveStats._loneTigerCount: stats.LoneTigerCount += value; break;
                case AchieveStats._peasantKillSamurai: stats.PeasantKillSamurai += value; break;
                case AchieveStats._totalDamageDealed: stats.TotalDamageDealed += value; break;
            }
            // Completion and the reward request happen at once; only the server save waits for
            // Update.
            CheckUserAchievements();
        }

        public CrossAchievement CreateAchievement(Achievement achievementId)
        {
            return new CrossAchievement(achievementId, achievementId.ToString().GetLocalizationString(), string.Empty,
                IsAchievementComplete(achievementId));
        }

        /// <summary>
        /// Completes every achievement whose stat has reached its maximum and reports the progress
        /// of those whose stat has changed since the last check.
        /// </summary>
        public void CheckUserAchievements()
        {
            foreach (Achievement achievement in Enum.GetValues(typeof(Achievement)))
            {
                int current = GetAchievementCurrent(achievement);
                int last;
                // A completed achievement is never rechecked, and an unchanged stat is neither
                // rechecked nor reported again.
                if (_completed.Contains(achievement) || (_lastCurrent.TryGetValue(achievement, out last) && last == current))
                    continue;
                // Recorded before the maximum test and the Social report, so a value reported
                // while signed out is not sent again until the stat changes.
                _lastCurrent[achievement] = current;
                int maxCount = CrossAchievement.GetMaxCountForAchievement(achievement);
                if (current >= maxCount)
                {
                    _completed.Add(achievement);
                    // The reward is asked for only when AchievementReward does not list the id
                    // yet; the _completed entry added just above keeps this instance from asking
                    // twice.
                    if (Game.I.Me.AchievementReward == null || Game.I.Me.AchievementReward.All(x => x != (int)achievement))
                        GameState.Instance.Emiter.UnlockAchievement(new List<int> { (int)achievement });
                }
                // The progress is a percentage capped at 100: a current of 250 against a maximum
                // of 1000 reports 25, and 1200 reports 100.
                if (Social.localUser.authenticated)
                    Social.ReportProgress(achievement.ToString(), Math.Min(100.0, 100.0 * current / maxCount), success => { });
            }
        }

        /// <summary>
        /// The stat behind an achievement; flags count as 1 or 0.
        /// </summary>
        public int GetAchievementCurrent(Achievement achievement)
        {
            // All tiers of a stat read the same counter: a TotalDamageDealed of 1200 is the
            // current value for each of the three damage achievements, each compared with its own
            // maximum.
            var stats = Game.I.Me.AchievementsStats;
            switch (achievement)
            {
                case Achievement.ACH_500_DMG:
                case Achievement.ACH_1000_DMG:
                case Achievement.ACH_3000_DMG:
                    return stats.TotalDamageDealed;
                case Achievement.ACH_FLAWLESS_VICTORY_1:
                case Achievement.ACH_FLAWLESS_VICTORY_5:
                case Achievement.ACH_FLAWLESS_VICTORY_15:
                    return stats.FlawlessVictoryCount;
                case Achievement.ACH_LONE_TIGER_10:
                case Achievement.ACH_LONE_TIGER_50:
                case Achievement.ACH_LONE_TIGER_100:
                    return stats.LoneTigerCount;
                case Achievement.ACH_HANDOFDESTINY_10:
                case Achievement.ACH_HANDOFDESTINY_50:
                case Achievement.ACH_HANDOFDESTINY_100:
                    return stats.HandOfDestinyCount;
                case Achievement.ACH_COINS_500:
                case Achievement.ACH_COINS_1000:
                case Achievement.ACH_COINS_5000:
                    return stats.CoinsGet;
                case Achievement.ACH_KILLBYRANGE_10:
                case Achievement.ACH_KILLBYRANGE_50:
                case Achievement.ACH_KILLBYRANGE_200:
                    return stats.KillByRange;
                case Achievement.ACH_KILLBYMELEE_10:
                case Achievement.ACH_KILLBYMELEE_50:
                case Achievement.ACH_KILLBYMELEE_200:
                    return stats.KillByMelee;
                case Achievement.ACH_PEASANTKILLSAMURAI:
                    return stats.PeasantKillSamurai;
                case Achievement.ACH_1VS3:
                    return stats._1vs3 ? 1 : 0;
                case Achievement.ACH_1VS5:
                    return stats._1vs5 ? 1 : 0;
                case Achievement.ACH_1VS8:
                    return stats._1vs8 ? 1 : 0;
                case Achievement.ACH_CAMP_CUTTHROATS:
                    return stats.CutthroatsComplete ? 1 : 0;
                case Achievement.ACH_CAMP_SAMURAI:
                    return stats.SamuraiComplete ? 1 : 0;
                // Achievements not listed here get -1 as their current value.
                default:
                    return -1;
            }
        }

        public bool IsAchievementComplete(Achievement achievementId)
        {
            return _completed.Contains(achievementId);
        }
    }
}
