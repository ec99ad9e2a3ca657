/*
 * Tracks the player's achievement counters and mirrors them to Game Center through Unity's Social
 * API. ChangeAchieveStats is the entry point: it updates the counter on
 * Game.I.Me.AchievementsStats and derives each tied achievement's percentage from that counter and
 * CrossAchievement's maximum. It then reports the percentage, and at 100 it marks the achievement
 * completed locally and asks GameState's emitter to unlock it. Awake runs CheckUserAchievements
 * once to complete whatever the stored stats already satisfy. Update sends the whole stats object
 * to the emitter at most once per four-second window after a change.
 */
using UnityEngine;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Core;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Apple
{
    /// <summary>
    /// Persistent single instance exposing the IAchievement operations; all progress math reads the
    /// shared Game.I.Me.AchievementsStats object, so this class holds only completion flags and the
    /// save timer.
    /// </summary>
    public class AchievementGameCenterController : MonoBehaviour, IAchievement
    {
        /// <summary>
        /// Pairs a game-side Achievement id with the string id passed to Social.ReportProgress;
        /// Completed starts false and is only ever set to true, by CompleteAchivement.
        /// </summary>
        public class GCAchievement
        {
            public Achievement LocalAchievementId;
            public string AchievementName;
            public bool Completed = false;

            public GCAchievement(Achievement achievementID, string name)
            {
                LocalAchievementId = achievementID;
                AchievementName = name;
                Completed = false;
            }
        };

        /// <summary>
        /// Lookup table used by every id search here; lookups take the first entry whose
        /// LocalAchievementId matches, so an id missing from this array makes GetAchievement and
        /// CreateAchievement return null.
        /// </summary>
        GCAchievement[] Achievements = new[]
        {
            new GCAchievement(Achievement.ACH_500_DMG, "ACH_500_DMG"),
            new GCAchievement(Achievement.ACH_1000_DMG, "ACH_1000_DMG"),
            new GCAchievement(Achievement.ACH_3000_DMG, "ACH_3000_DMG"),
            new GCAchievement(Achievement.ACH_FLAWLESS_VICTORY_1, "ACH_FLAWLESS_VICTORY_1"),
            new GCAchievement(Achievement.ACH_FLAWLESS_VICTORY_5, "ACH_FLAWLESS_VICTORY_5"),
            new GCAchievement(Achievement.ACH_FLAWLESS_VICTORY_15, "ACH_FLAWLESS_VICTORY_15"),
            new GCAchievement(Achievement.ACH_LONE_TIGER_10, "ACH_LONE_TIGER_10"),
            new GCAchievement(Achievement.ACH_LONE_TIGER_50, "ACH_LONE_TIGER_50"),
            new GCAchievement(Achievement.ACH_LONE_TIGER_100, "ACH_LONE_TIGER_100"),
            new GCAchievement(Achievement.ACH_HANDOFDESTINY_10, "ACH_HANDOFDESTINY_10"),
            new GCAchievement(Achievement.ACH_HANDOFDESTINY_50, "ACH_HANDOFDESTINY_50"),
            new GCAchievement(Achievement.ACH_HANDOFDESTINY_100, "ACH_HANDOFDESTINY_100"),
            new GCAchievement(Achievement.ACH_COINS_500, "ACH_COINS_500"),
            new GCAchievement(Achievement.ACH_COINS_1000, "ACH_COINS_1000"),
            new GCAchievement(Achievement.ACH_COINS_5000, "ACH_COINS_5000"),
            new GCAchievement(Achievement.ACH_KILLBYRANGE_10, "ACH_KILLBYRANGE_10"),
            new GCAchievement(Achievement.ACH_KILLBYRANGE_50, "ACH_KILLBYRANGE_50"),
            new GCAchievement(Achievement.ACH_KILLBYRANGE_200, "ACH_KILLBYRANGE_200"),
            new GCAchievement(Achievement.ACH_1VS3, "ACH_1VS3"),
            new GCAchievement(Achievement.ACH_1VS5, "ACH_1VS5"),
            new GCAchievement(Achievement.ACH_1VS8, "ACH_1VS8"),
            new GCAchievement(Achievement.ACH_KILLBYMELEE_10, "ACH_KILLBYMELEE_10"),
            new GCAchievement(Achievement.ACH_KILLBYMELEE_50, "ACH_KILLBYMELEE_50"),
            new GCAchievement(Achievement.ACH_KILLBYMELEE_200, "ACH_KILLBYMELEE_200"),
            new GCAchievement(Achievement.ACH_PEASANTKILLSAMURAI, "ACH_PEASANTKILLSAMURAI"),
            new GCAchievement(Achievement.ACH_CAMP_CUTTHROATS, "ACH_CAMP_CUTTHROATS"),
            new GCAchievement(Achievement.ACH_CAMP_SAMURAI, "ACH_CAMP_SAMURAI")
        };

        /// <summary>
        /// Set by every ChangeAchieveStats call, including stats with no achievement attached;
        /// Update clears it once the stats have been sent.
        /// </summary>
        private bool _needStoreStat = false;
        private bool _achievementsLoaded = false;
        /// <summary>
        /// Seconds accumulated since the last send; it keeps growing while nothing changes, so the
        /// first change after a long idle is sent on the very next frame.
        /// </summary>
        private float _timeGarbage = 0f;

        /// <summary>
        /// Points at whichever controller woke most recently.
        /// </summary>
        public static AchievementGameCenterController Instance{ get; private set;}
        private void Awake()
        {
            Debug.Log("awake achievement ios");
            // The login hands each new controller to GameState, so the new one stays and an older one goes.
            if (Instance != null && Instance != this)
                Destroy(Instance.gameObject);
            DontDestroyOnLoad(this.gameObject);
            Instance = this;

            // Runs after Instance is set, so stored stats are reconciled with the completion flags
            // as soon as the controller exists.
            CheckUserAchievements();
        }

        /// <summary>
        /// Takes an already computed percentage; nothing is reported for an achievement already
        /// marked Completed.
        /// </summary>
        private void ChangeAchievementProgress(GCAchievement achievement, double percent)
        {
            if (achievement.Completed)
                return;

            // Clamps overshoot, e.g. 130 becomes 100, so a counter past its maximum still reports
            // exactly 100.
            percent = percent > 100 ? 100 : percent;

            if (percent >= 100.0)
            {
                // The local flag is set before reporting, so a later call for the same achievement
                // returns early at the Completed check.
                CompleteAchivement(achievement);
                
                Social.ReportProgress(achievement.AchievementName, percent, (bool success) =>
                {
                });
            }
            else 
            {
                // Partial progress is only reported once Game Center is initialised; otherwise the
                // value is dropped and is recomputed from the counter on the next stat change.
                if (iOSTools.GameCenterInited)   
                {
                    Social.ReportProgress(achievement.AchievementName, percent, (bool success) =>
                    {
                        
                    });
                }   
            }
        }

        /// <summary>
        /// Marks the entry completed and requests an unlock from the emitter only when the id is
        /// not yet in the player's AchievementReward list, so an already rewarded achievement sends
        /// no second request.
        /// </summary>
        private void CompleteAchivement(GCAchievement achievement)
        {
            achievement.Completed = true;
            
            if (!Game.I.Me.AchievementReward.Any(x => x == (int)achievement.LocalAchievementId))
            {
                // The emitter takes a list, so the single id is wrapped in a one-element list.
                List<int> achievements = new List<int>(); 
                achievements.Add((int)achievement.LocalAchievementId);
                GameState.Instance.Emiter.UnlockAchievement(achievements);
            }
        }

        /// <summary>
        /// Batches stat saves: many ChangeAchieveStats calls within a window produce one
        /// ChangeAchievementStat send carrying the latest totals.
        /// </summary>
        private void Update()
        {
            _timeGarbage += Time.deltaTime;
            // Both conditions are needed: a pending change and more than 4 seconds since the last
            // send, e.g. a change at 1.5 s after a send waits until the timer passes 4.0.
            if(_needStoreStat && _timeGarbage > 4.0f)
            {
                _timeGarbage = 0;
                _needStoreStat = false;
                GameState.Instance.Emiter.ChangeAchievementStat(Game.I.Me.AchievementsStats);
            }
        }

        #region Reward
        /// <summary>
        /// Builds the cross-platform view of one achievement with a localized name, an empty third
        /// argument and the current local completion flag; returns null when the id is not in the
        /// table.
        /// </summary>
        public CrossAchievement CreateAchievement(Achievement achievementId)
        {
            GCAchievement achievement = Achievements.FirstOrDefault(x => x.LocalAchievementId == achievementId);
            if (achievement != null)
            {
                return new CrossAchievement(achievementId, achievement.AchievementName.GetLocalizationString(), string.Empty,
                    achievement.Completed);
            }
            return null;
        }
        #endregion
        #region Achieve stats
        /// <summary>
        /// Returns null when the id is not in Achievements; callers here skip null entries.
        /// </summary>
        public GCAchievement GetAchievement(Achievement achievementId)
        {
            return Achievements.FirstOrDefault(x => x.LocalAchievementId == achievementId);
        }

        /// <summary>
        /// Maps a stat to the achievements it drives, in tier order; a stat with no case, such as
        /// _odavaraComplete, yields an empty list, so its change is stored but nothing is reported.
        /// </summary>
        private List<GCAchievement> GetAchievementsForStat(AchieveStats stat)
        {
            List<GCAchievement> achievements = new List<GCAchievement>();
            switch (stat)
            {
                case AchieveStats._1vs3:
                    achievements.Add(GetAchievement(Achievement.ACH_1VS3));
                    break;
                case AchieveStats._1vs5:
                    achievements.Add(GetAchievement(Achievement.ACH_1VS5));
                    break;
                case AchieveStats._1vs8:
                    achievements.Add(GetAchievement(Achievement.ACH_1VS8));
                    break;
                case AchieveStats._coinsGet:
                    achievements.Add(GetAchievement(Achievement.ACH_COINS_500));
                    achievements.Add(GetAchievement(Achievement.ACH_COINS_1000));
                    achievements.Add(GetAchievement(Achievement.ACH_COINS_5000));
                    break;
                case AchieveStats._cutthroatsComplete:
                    achievements.Add(GetAchievement(Achievement.ACH_CAMP_CUTTHROATS));
                    break;
                case AchieveStats._samuraiComplete:
                    achievements.Add(GetAchievement(Achievement.ACH_CAMP_SAMURAI));
                    break;
                case AchieveStats._flawlessVictoryCount:
                    achievements.Add(GetAchievement(Achievement.ACH_FLAWLESS_VICTORY_1));
                    achievements.Add(GetAchievement(Achievement.ACH_FLAWLESS_VICTORY_5));
                    achievements.Add(GetAchievement(Achievement.ACH_FLAWLESS_VICTORY_15));
                    break;
                case AchieveStats._handOfDestinyCount:
                    achievements.Add(GetAchievement(Achievement.ACH_HANDOFDESTINY_10));
                    achievements.Add(GetAchievement(Achievement.ACH_HANDOFDESTINY_50));
                    achievements.Add(GetAchievement(Achievement.ACH_HANDOFDESTINY_100));
                    break;
                case AchieveStats._killByMelee:
                    achievements.Add(GetAchievement(Achievement.ACH_KILLBYMELEE_10));
                    achievements.Add(GetAchievement(Achievement.ACH_KILLBYMELEE_50));
                    achievements.Add(GetAchievement(Achievement.ACH_KILLBYMELEE_200));
                    break;
                case AchieveStats._killByRange:
                    achievements.Add(GetAchievement(Achievement.ACH_KILLBYRANGE_10));
                    achievements.Add(GetAchievement(Achievement.ACH_KILLBYRANGE_50));
                    achievements.Add(GetAchievement(Achievement.ACH_KILLBYRANGE_200));
                    break;
                case AchieveStats._loneTigerCount:
                    achievements.Add(GetAchievement(Achievement.ACH_LONE_TIGER_10));
                    achievements.Add(GetAchievement(Achievement.ACH_LONE_TIGER_50));
                    achievements.Add(GetAchievement(Achievement.ACH_LONE_TIGER_100));
                    break;
                case AchieveStats._peasantKillSamurai:
                    achievements.Add(GetAchievement(Achievement.ACH_PEASANTKILLSAMURAI));
                    break;
                case AchieveStats._totalDamageDealed:
                    achievements.Add(GetAchievement(Achievement.ACH_500_DMG));
                    achievements.Add(GetAchievement(Achievement.ACH_1000_DMG));
                    achievements.Add(GetAchievement(Achievement.ACH_3000_DMG));
                    break;
            }
            return achievements;
        }
        /// <summary>
        /// Counter stats add value while flag stats are set to true whatever value is passed; every
        /// tied achievement's progress is then recomputed from the updated totals rather than from
        /// value.
        /// </summary>
        public void ChangeAchieveStats(AchieveStats stat, int value)
        {
            // Set before the switch, so even an unmatched stat schedules a save in Update.
            _needStoreStat = true;
            switch (stat)
            {
                case AchieveStats._1vs3: Game.I.Me.AchievementsStats._1vs3 = true; break;
                case AchieveStats._1vs5: Game.I.Me.AchievementsStats._1vs5 = true; break;
                case AchieveStats._1vs8: Game.I.Me.AchievementsStats._1vs8 = true; break;
                case AchieveStats._coinsGet: Game.I.Me.AchievementsStats.CoinsGet += value; break;
                case AchieveStats._odavaraComplete: Game.I.Me.AchievementsStats.OdawaraComplete = true; break;
                case AchieveStats._cutthroatsComplete: Game.I.Me.AchievementsStats.CutthroatsComplete = true; break;
                case AchieveStats._samuraiComplete: Game.I.Me.AchievementsStats.SamuraiComplete = true; break;
                case AchieveStats._flawlessVictoryCount: Game.I.Me.AchievementsStats.FlawlessVictoryCount += value; break;
                case AchieveStats._handOfDestinyCount: Game.I.Me.AchievementsStats.HandOfDestinyCount += value; break;
                case AchieveStats._killByMelee: Game.I.Me.AchievementsStats.KillByMelee += value; break;
                case AchieveStats._killByRange: Game.I.Me.AchievementsStats.KillByRange += value; break;
                case AchieveStats._loneTigerCount: Game.I.Me.AchievementsStats.LoneTigerCount += value; break;
                case AchieveStats._peasantKillSamurai: Game.I.Me.AchievementsStats.PeasantKillSamurai += value; break;
                case AchieveStats._totalDamageDealed: Game.I.Me.AchievementsStats.TotalDamageDealed += value; break;
            }
            // Tiered stats return all three tiers, so one change can advance several achievements,
            // e.g. a coin gain updates ACH_COINS_500, 1000 and 5000 together.
            var achievements = GetAchievementsForStat(stat);

            foreach (GCAchievement ach in achievements)
            {
                // Skips null entries for ids absent from the table, and achievements already
                // completed, so finished tiers are not reported again.
                if (ach == null || ach.Completed)
                    continue;

                // The maximum comes from CrossAchievement per achievement, so tiers sharing one
                // counter get different percentages from the same total.
                int maxProgress = CrossAchievement.GetMaxCountForAchievement(ach.LocalAchievementId);
                switch (ach.LocalAchievementId)
                {
                    case Achievement.ACH_500_DMG:
                        // The casts to double avoid integer division: with 3 against a maximum of
                        // 5, int math gives 0 while this gives 60; a total of 5 or more gives 100
                        // and completes the achievement.
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.TotalDamageDealed/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_1000_DMG:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.TotalDamageDealed/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_3000_DMG:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.TotalDamageDealed/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_FLAWLESS_VICTORY_1:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.FlawlessVictoryCount/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_FLAWLESS_VICTORY_5:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.FlawlessVictoryCount/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_FLAWLESS_VICTORY_15:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.FlawlessVictoryCount/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_LONE_TIGER_10:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.LoneTigerCount/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_LONE_TIGER_50:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.LoneTigerCount/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_LONE_TIGER_100:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.LoneTigerCount/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_HANDOFDESTINY_10:
                        ChangeAchievementProgress(ach, ((double)(Game.I.Me.AchievementsStats.HandOfDestinyCount)/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_HANDOFDESTINY_50:
                        ChangeAchievementProgress(ach, ((double)(Game.I.Me.AchievementsStats.HandOfDestinyCount)/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_HANDOFDESTINY_100:
                        ChangeAchievementProgress(ach, ((double)(Game.I.Me.AchievementsStats.HandOfDestinyCount)/(double)maxProgress) * 100);
                        break;
                    //other
                    case Achievement.ACH_CAMP_CUTTHROATS:
                        // Camp achievements are only reached through their matching stat, which
                        // has just set the flag, so full progress is reported directly.
                        ChangeAchievementProgress(ach, 100);
                        break;
                    case Achievement.ACH_CAMP_SAMURAI:
                        ChangeAchievementProgress(ach, 100);
                        break;
                    case Achievement.ACH_COINS_500:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.CoinsGet/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_COINS_1000:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.CoinsGet/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_COINS_5000:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.CoinsGet/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_KILLBYRANGE_10:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.KillByRange/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_KILLBYRANGE_50:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.KillByRange/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_KILLBYRANGE_200:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.KillByRange/(double)maxProgress) * 100);
                        break;
                    // The versus achievements likewise report 100 directly, because the preceding
                    // switch has just set their flag to true.
                    case Achievement.ACH_1VS3:
                        ChangeAchievementProgress(ach, 100);
                        break;
                    case Achievement.ACH_1VS5:
                        ChangeAchievementProgress(ach, 100);
                        break;
                    case Achievement.ACH_1VS8:
                        ChangeAchievementProgress(ach, 100);
                        break;
                    case Achievement.ACH_KILLBYMELEE_10:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.KillByMelee/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_KILLBYMELEE_50:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.KillByMelee/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_KILLBYMELEE_200:
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.KillByMelee/(double)maxProgress) * 100);
                        break;
                    case Achievement.ACH_PEASANTKILLSAMURAI:
                        // With a max count of 1, a single peasant kill gives 100 and completes
                        // this achievement.
                        ChangeAchievementProgress(ach, ((double)Game.I.Me.AchievementsStats.PeasantKillSamurai/(double)maxProgress) * 100);
                        break;
                }
            }
        }
        #endregion achieve

        private static void ReportScore(bool success)
        {

        }

        /// <summary>
        /// Compares each stored counter with its maximum and completes any achievement already
        /// reached, e.g. a saved KillByMelee of 60 completes the 10 and 50 tiers but not the 200
        /// tier; achievements below their maximum are left untouched and unreported.
        /// </summary>
        public void CheckUserAchievements()
        {
            foreach (GCAchievement achievement in Achievements)
            {
                if (achievement == null)
                    continue;

                int maxCount = CrossAchievement.GetMaxCountForAchievement(achievement.LocalAchievementId);
                if (GetAchievementCurrent(achievement.LocalAchievementId) >= maxCount)
                {
                    CompleteAchivement(achievement);
                    // Completion is recorded locally and sent to the emitter even without Game
                    // Center; only the ReportProgress call depends on initialisation.
                    if (iOSTools.GameCenterInited)
                    {
                        Social.ReportProgress(achievement.AchievementName, 100f, (bool success) =>
                        {
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw counter behind an achievement; tiers of one series share a counter, and
        /// flag-based achievements map true to 1 and false to 0.
        /// </summary>
        public int GetAchievementCurrent(Achievement achievement)
        {
            switch (achievement)
            {
                case Achievement.ACH_500_DMG:
                case Achievement.ACH_1000_DMG:
                case Achievement.ACH_3000_DMG:
                    return Game.I.Me.AchievementsStats.TotalDamageDealed;

                case Achievement.ACH_FLAWLESS_VICTORY_1:
                case Achievement.ACH_FLAWLESS_VICTORY_5:
                case Achievement.ACH_FLAWLESS_VICTORY_15:
                    return Game.I.Me.AchievementsStats.FlawlessVictoryCount;

                case Achievement.ACH_LONE_TIGER_10:
                case Achievement.ACH_LONE_TIGER_50:
                case Achievement.ACH_LONE_TIGER_100:
                    return Game.I.Me.AchievementsStats.LoneTigerCount;

                case Achievement.ACH_HANDOFDESTINY_10:
                case Achievement.ACH_HANDOFDESTINY_50:
                case Achievement.ACH_HANDOFDESTINY_100:
                    return Game.I.Me.AchievementsStats.HandOfDestinyCount;

                case Achievement.ACH_CAMP_CUTTHROATS:
                    return Game.I.Me.AchievementsStats.CutthroatsComplete ? 1 : 0;

                case Achievement.ACH_CAMP_SAMURAI:
                    return Game.I.Me.AchievementsStats.SamuraiComplete ? 1 : 0;

                case Achievement.ACH_COINS_500:
                case Achievement.ACH_COINS_1000:
                case Achievement.ACH_COINS_5000:
                    return Game.I.Me.AchievementsStats.CoinsGet;

                case Achievement.ACH_KILLBYRANGE_10:
                case Achievement.ACH_KILLBYRANGE_50:
                case Achievement.ACH_KILLBYRANGE_200:
                    return Game.I.Me.AchievementsStats.KillByRange;

                case Achievement.ACH_1VS3:
                    return Game.I.Me.AchievementsStats._1vs3 ? 1 : 0;

                case Achievement.ACH_1VS5:
                    return Game.I.Me.AchievementsStats._1vs5 ? 1 : 0;

                case Achievement.ACH_1VS8:
                    return Game.I.Me.AchievementsStats._1vs8 ? 1 : 0;

                case Achievement.ACH_KILLBYMELEE_10:
                case Achievement.ACH_KILLBYMELEE_50:
                case Achievement.ACH_KILLBYMELEE_200:
                    return Game.I.Me.AchievementsStats.KillByMelee;

                case Achievement.ACH_PEASANTKILLSAMURAI:
                    return Game.I.Me.AchievementsStats.PeasantKillSamurai;

                // An id with no case yields -1, which stays below any non-negative maximum in
                // CheckUserAchievements, so such an achievement is never completed there.
                default: return -1;
            }
        }
        
        /// <summary>
        /// Reads the local completion flag, which reflects only this session's CompleteAchivement
        /// calls and the reconciliation done in Awake.
        /// </summary>
        public bool IsAchievementComplete(Achievement achievementId)
        {
            GCAchievement achievement = Achievements.First(x => x.LocalAchievementId == achievementId);
            return achievement != null && achievement.Completed;
        }
    }
}
