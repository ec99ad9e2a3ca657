/*
 * Connects the game's achievement logic to Steam user stats. Once Steam is initialized, it
 * requests the player's stored stats and loads counters and unlock flags when the callback
 * arrives. From then on it checks thresholds every frame. Game code reports progress through
 * ChangeAchieveStats, which only counts after that load has succeeded and marks the stats dirty.
 * Each Update walks the table of unachieved entries, unlocks any whose counter reaches its
 * threshold, notifies the game state emitter, and writes all counters back with StoreStats until
 * that call reports success. Steam icon handles are turned into RGBA textures with dark pixels
 * made transparent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Scripts.Controllers.UI;
using Steamworks;
using UnityEngine;

/// <summary>
/// Kept alive across scene loads and published through the static Instance. Its public methods
/// answer progress, completion and icon queries for the rest of the game.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour, IAchievement
{
    /// <summary>
    /// In-memory record for one achievement. m_bAchieved mirrors Steam after stats arrive and is
    /// set locally on unlock, so Update stops testing that entry.
    /// </summary>
    private class Achievement_t
    {
        public Achievement m_eAchievementID;

        /// <summary>
        /// Starts as the enum's name and is replaced by Steam's "name" display attribute once stats
        /// are received.
        /// </summary>
        public string m_strName;

        /// <summary>
        /// Empty until the "desc" display attribute is read from Steam in OnUserStatsReceived.
        /// </summary>
        public string m_strDescription;

        public bool m_bAchieved;

        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            this.m_eAchievementID = achievementID;
            this.m_strName = name;
            this.m_strDescription = desc;
            this.m_bAchieved = false;
        }
    }

    /// <summary>
    /// Built from the running app ID. Every callback compares its game ID against this value and
    /// ignores results for other games.
    /// </summary>
    private CGameID m_GameID;

    /// <summary>
    /// Holds the return value of RequestCurrentStats. While it is false, Update repeats the request
    /// every frame.
    /// </summary>
    private bool m_bRequestedStats;

    /// <summary>
    /// Set only by a successful stats callback. Until then Update skips all checks and
    /// ChangeAchieveStats drops its input.
    /// </summary>
    private bool m_bStatsValid;

    /// <summary>
    /// Dirty flag. Any stat change or unlock raises it, and it is cleared only when StoreStats
    /// returns true.
    /// </summary>
    private bool m_bStoreStats;

    /// <summary>
    /// The integer counters below are read from and written to Steam stats with matching names.
    /// They change only through ChangeAchieveStats additions or a reload from Steam.
    /// </summary>
    private int _totalDamageDealed;

    private int _flawlessVictoryCount;

    private int _loneTigerCount;

    private int _handOfDestinyCount;

    private int _coinsGet;

    private int _killByRange;

    private int _killByMelee;

    private int _peasantKillSamurai;

    private int _campaignsPassedCount;

    /// <summary>
    /// Flags for one-off feats. They live only in memory and are not written as Steam stats, so
    /// after a restart only the unlocked achievement they produced persists.
    /// </summary>
    private bool _1vs3;

    private bool _1vs5;

    private bool _1vs8;

    private bool _odawaraCompleted;

    private bool _cutthroatsCompleted;

    private bool _samuraiCompleted;

    /// <summary>
    /// Assigned in OnEnable only when Steam is initialized. Otherwise it keeps whatever value it
    /// had before.
    /// </summary>
    public static SteamStatsAndAchievements Instance;

    /// <summary>
    /// Table order is the order in which Update tests and unlocks entries within one frame. Each
    /// enum name is also the API name passed to SetAchievement, GetAchievement and
    /// GetAchievementIcon.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[]
    {
        new Achievement_t(Achievement.ACH_500_DMG, "ACH_500_DMG", string.Empty),
        new Achievement_t(Achievement.ACH_1000_DMG, "ACH_1000_DMG", string.Empty),
        new Achievement_t(Achievement.ACH_3000_DMG, "ACH_3000_DMG", string.Empty),
        new Achievement_t(Achievement.ACH_FLAWLESS_VICTORY_1, "ACH_FLAWLESS_VICTORY_1", string.Empty),
        new Achievement_t(Achievement.ACH_FLAWLESS_VICTORY_5, "ACH_FLAWLESS_VICTORY_5", string.Empty),
        new Achievement_t(Achievement.ACH_FLAWLESS_VICTORY_15, "ACH_FLAWLESS_VICTORY_15", string.Empty),
        new Achievement_t(Achievement.ACH_LONE_TIGER_10, "ACH_LONE_TIGER_10", string.Empty),
        new Achievement_t(Achievement.ACH_LONE_TIGER_50, "ACH_LONE_TIGER_50", string.Empty),
        new Achievement_t(Achievement.ACH_LONE_TIGER_100, "ACH_LONE_TIGER_100", string.Empty),
        new Achievement_t(Achievement.ACH_HANDOFDESTINY_10, "ACH_HANDOFDESTINY_10", string.Empty),
        new Achievement_t(Achievement.ACH_HANDOFDESTINY_50, "ACH_HANDOFDESTINY_50", string.Empty),
        new Achievement_t(Achievement.ACH_HANDOFDESTINY_100, "ACH_HANDOFDESTINY_100", string.Empty),
        new Achievement_t(Achievement.ACH_COINS_500, "ACH_COINS_500", string.Empty),
        new Achievement_t(Achievement.ACH_COINS_1000, "ACH_COINS_1000", string.Empty),
        new Achievement_t(Achievement.ACH_COINS_5000, "ACH_COINS_5000", string.Empty),
        new Achievement_t(Achievement.ACH_KILLBYRANGE_10, "ACH_KILLBYRANGE_10", string.Empty),
        new Achievement_t(Achievement.ACH_KILLBYRANGE_50, "ACH_KILLBYRANGE_50", string.Empty),
        new Achievement_t(Achievement.ACH_KILLBYRANGE_200, "ACH_KILLBYRANGE_200", string.Empty),
        new Achievement_t(Achievement.ACH_1VS3, "ACH_1VS3", string.Empty),
        new Achievement_t(Achievement.ACH_1VS5, "ACH_1VS5", string.Empty),
        new Achievement_t(Achievement.ACH_1VS8, "ACH_1VS8", string.Empty),
        new Achievement_t(Achievement.ACH_KILLBYMELEE_10, "ACH_KILLBYMELEE_10", string.Empty),
        new Achievement_t(Achievement.ACH_KILLBYMELEE_50, "ACH_KILLBYMELEE_50", string.Empty),
        new Achievement_t(Achievement.ACH_KILLBYMELEE_200, "ACH_KILLBYMELEE_200", string.Empty),
        new Achievement_t(Achievement.ACH_PEASANTKILLSAMURAI, "ACH_PEASANTKILLSAMURAI", string.Empty),
        new Achievement_t(Achievement.ACH_CAMP_CUTTHROATS, "ACH_CAMP_CUTTHROATS", string.Empty),
        new Achievement_t(Achievement.ACH_CAMP_SAMURAI, "ACH_CAMP_SAMURAI", string.Empty)
    };

    /// <summary>
    /// These fields hold the callback registrations created in OnEnable for the lifetime of the
    /// component.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;

    protected Callback<UserStatsStored_t> m_UserStatsStored;

    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    protected Callback<UserAchievementIconFetched_t> m_UserAchievementIconFetched;

    /// <summary>
    /// If Steam is not initialized, the method returns before setting Instance or registering
    /// callbacks. Update also returns early in that case, so the component stays inert.
    /// </summary>
    private void OnEnable()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamStatsAndAchievements.Instance = this;
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        this.m_GameID = new CGameID(SteamUtils.GetAppID());
        this.m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(new Callback<UserStatsReceived_t>.DispatchDelegate(this.OnUserStatsReceived));
        this.m_UserStatsStored = Callback<UserStatsStored_t>.Create(new Callback<UserStatsStored_t>.DispatchDelegate(this.OnUserStatsStored));
        this.m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(new Callback<UserAchievementStored_t>.DispatchDelegate(this.OnAchievementStored));
        this.m_UserAchievementIconFetched = Callback<UserAchievementIconFetched_t>.Create(new Callback<UserAchievementIconFetched_t>.DispatchDelegate(this.OnUserAchievementIconFetched));
        // Resetting both flags makes the next Update request stats again and blocks all checks
        // until a fresh callback confirms them.
        this.m_bRequestedStats = false;
        this.m_bStatsValid = false;
    }

    /// <summary>
    /// Handles Steam's notice that an achievement icon has been fetched. It converts the image to a
    /// texture and passes it to the reward window.
    /// </summary>
    private void OnUserAchievementIconFetched(UserAchievementIconFetched_t param)
    {
        int m_nIconHandle = param.m_nIconHandle;
        uint unWidth;
        uint unHeight;
        // Nothing happens if the size query fails or reports a zero width or height.
        if (SteamUtils.GetImageSize(m_nIconHandle, out unWidth, out unHeight) && unWidth > 0U && unHeight > 0U)
        {
            // Allocates four bytes per pixel in RGBA order, so a 64 by 64 icon needs 16384 bytes.
            byte[] array = new byte[(int)(unWidth * unHeight * 4U)];
            SteamUtils.GetImageRGBA(m_nIconHandle, array, (int)(unWidth * unHeight) * 4);
            Texture2D texture2D = new Texture2D((int)unWidth, (int)unHeight, TextureFormat.RGBA32, false, false);
            // i starts at 3 and steps by 4, so it always lands on an alpha byte while i-3, i-2 and
            // i-1 are red, green and blue. The sum is computed as an int, so it ranges from 0 to
            // 765 without wrapping. A pixel (50, 60, 70) sums to 180 and becomes fully
            // transparent, while (100, 80, 40) sums to 220 and keeps its alpha.
            for (int i = 3; i < array.Length; i += 4)
            {
                if(array[i-1] + array[i-2] + array[i-3] < 200)
                    array[i] = 0;
            }
            // The buffer is already in the RGBA32 layout the texture was created with. Apply
            // uploads the pixels so the texture can be drawn.
            texture2D.LoadRawTextureData(array);
            texture2D.Apply();
            AchievementRewardWindowController.Instance.SetIcon(texture2D);
        }
    }

    /// <summary>
    /// Each frame runs in a fixed order: request stats if needed, wait until they are valid, test
    /// unlocks, then store if dirty.
    /// </summary>
    private void Update()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if (!this.m_bRequestedStats)
        {
            if (!SteamManager.Initialized)
            {
                this.m_bRequestedStats = true;
                return;
            }
            // A false return leaves m_bRequestedStats false, so the request repeats on the next
            // frame.
            bool flag = SteamUserStats.RequestCurrentStats();
            this.m_bRequestedStats = flag;
        }
        if (!this.m_bStatsValid)
        {
            return;
        }
        Achievement_t[] array = this.m_Achievements;
        // Only unachieved entries are tested, so each achievement is unlocked and announced once
        // per session.
        foreach (Achievement_t achievement in array)
        {
            if (!achievement.m_bAchieved)
            {
                switch (achievement.m_eAchievementID)
                {
                    case Achievement.ACH_500_DMG:
                        // Each tier's threshold comes from
                        // CrossAchievement.GetMaxCountForAchievement, and tiers that share a
                        // counter are tested separately. A counter that passes several thresholds
                        // at once unlocks all of them in the same frame. For example, if the tiers
                        // return 500, 1000 and 3000 and _totalDamageDealed is 1200, the first two
                        // unlock together.
                        if (this._totalDamageDealed >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_1000_DMG:
                        if (this._totalDamageDealed >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_3000_DMG:
                        if (this._totalDamageDealed >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_FLAWLESS_VICTORY_1:
                        if (this._flawlessVictoryCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_FLAWLESS_VICTORY_5:
                        if (this._flawlessVictoryCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_FLAWLESS_VICTORY_15:
                        if (this._flawlessVictoryCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_LONE_TIGER_10:
                        if (this._loneTigerCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_LONE_TIGER_50:
                        if (this._loneTigerCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_LONE_TIGER_100:
                        if (this._loneTigerCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_HANDOFDESTINY_10:
                        if (this._handOfDestinyCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_HANDOFDESTINY_50:
                        if (this._handOfDestinyCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_HANDOFDESTINY_100:
                        if (this._handOfDestinyCount >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    // Campaign and 1vsN entries depend on booleans set by ChangeAchieveStats
                    // rather than on a count.
                    case Achievement.ACH_CAMP_SAMURAI:
                        if (this._samuraiCompleted)
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_CAMP_CUTTHROATS:
                        if (this._cutthroatsCompleted)
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_COINS_500:
                        if (this._coinsGet >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_COINS_1000:
                        if (this._coinsGet >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_COINS_5000:
                        if (this._coinsGet >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_KILLBYRANGE_10:
                        if (this._killByRange >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_KILLBYRANGE_50:
                        if (this._killByRange >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_KILLBYRANGE_200:
                        if (this._killByRange >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_1VS3:
                        if (this._1vs3)
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_1VS5:
                        if (this._1vs5)
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_1VS8:
                        if (this._1vs8)
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_KILLBYMELEE_10:
                        if (this._killByMelee >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_KILLBYMELEE_50:
                        if (this._killByMelee >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_KILLBYMELEE_200:
                        if (this._killByMelee >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                    case Achievement.ACH_PEASANTKILLSAMURAI:
                        if (this._peasantKillSamurai >= CrossAchievement.GetMaxCountForAchievement(achievement.m_eAchievementID))
                        {
                            this.UnlockAchievement(achievement);
                        }
                        break;
                }
            }
        }
        // This block runs after the loop, so unlocks made in this frame are committed in the same
        // StoreStats call as the counters.
        if (this.m_bStoreStats)
        {
            // These stat names must match the ones read back in OnUserStatsReceived, or values
            // will not round-trip.
            SteamUserStats.SetStat("TotalDamageDealed", this._totalDamageDealed);
            SteamUserStats.SetStat("FlawlessVictoryCount", this._flawlessVictoryCount);
            SteamUserStats.SetStat("LoneTigerCount", this._loneTigerCount);
            SteamUserStats.SetStat("HandOfDestinyCount", this._handOfDestinyCount);
            SteamUserStats.SetStat("CoinsGet", this._coinsGet);
            SteamUserStats.SetStat("KillByRange", this._killByRange);
            SteamUserStats.SetStat("KillByMelee", this._killByMelee);
            SteamUserStats.SetStat("PeasantKillSamurai", this._peasantKillSamurai);
            SteamUserStats.SetStat("CampaignsPassedCount", this._campaignsPassedCount);
            bool flag = SteamUserStats.StoreStats();
            // On failure the flag stays raised, and the whole write repeats on the next frame.
            this.m_bStoreStats = !flag;
        }
    }

    /// <summary>
    /// Returns the raw counter behind an achievement, even when it is past the threshold. Yes/no
    /// achievements return 1 or 0 from the unlock flag rather than from the underlying boolean, and
    /// any id not listed returns -1.
    /// </summary>
    public int GetAchievementCurrent(Achievement achievement)
    {
        switch (achievement)
        {
            case Achievement.ACH_500_DMG:
            case Achievement.ACH_1000_DMG:
            case Achievement.ACH_3000_DMG:
                return this._totalDamageDealed;
            case Achievement.ACH_FLAWLESS_VICTORY_1:
            case Achievement.ACH_FLAWLESS_VICTORY_5:
            case Achievement.ACH_FLAWLESS_VICTORY_15:
                return this._flawlessVictoryCount;
            case Achievement.ACH_LONE_TIGER_10:
            case Achievement.ACH_LONE_TIGER_50:
            case Achievement.ACH_LONE_TIGER_100:
                return this._loneTigerCount;
            case Achievement.ACH_HANDOFDESTINY_10:
            case Achievement.ACH_HANDOFDESTINY_50:
            case Achievement.ACH_HANDOFDESTINY_100:
                return this._handOfDestinyCount;
            // The default branch holds a second switch. An id matched by neither switch falls
            // through to -1.
            default:
                switch (achievement)
                {
                    case Achievement.ACH_COINS_500:
                    case Achievement.ACH_COINS_1000:
                    case Achievement.ACH_COINS_5000:
                        return this._coinsGet;
                    case Achievement.ACH_KILLBYRANGE_10:
                    case Achievement.ACH_KILLBYRANGE_50:
                    case Achievement.ACH_KILLBYRANGE_200:
                        return this._killByRange;
                    case Achievement.ACH_1VS3:
                    case Achievement.ACH_1VS5:
                    case Achievement.ACH_1VS8:
                    case Achievement.ACH_CAMP_CUTTHROATS:
                    case Achievement.ACH_CAMP_SAMURAI:
                        return IsAchievementComplete(achievement) ? 1 : 0;
                    case Achievement.ACH_KILLBYMELEE_10:
                    case Achievement.ACH_KILLBYMELEE_50:
                    case Achievement.ACH_KILLBYMELEE_200:
                        return this._killByMelee;
                    case Achievement.ACH_PEASANTKILLSAMURAI:
                        return this._peasantKillSamurai;
                    default:
                        return -1;
                }
        }
    }
    
    /// <summary>
    /// Applies one progress event. Boolean stats ignore value, and counting stats add it, so a
    /// negative value lowers the counter. For example, _coinsGet at 480 plus value 30 becomes 510;
    /// if that crosses a coin threshold, the next Update unlocks the tier.
    /// </summary>
    public void ChangeAchieveStats(AchieveStats stat, int value)
    {
        // Before stats are valid, events are dropped rather than queued.
        if (!this.m_bStatsValid)
        {
            return;
        }
        switch (stat)
        {
            case AchieveStats._1vs3:
                this._1vs3 = true;
                break;
            case AchieveStats._1vs5:
                this._1vs5 = true;
                break;
            case AchieveStats._1vs8:
                this._1vs8 = true;
                break;
            case AchieveStats._samuraiComplete:
                this._samuraiCompleted = true;
                break;
            case AchieveStats._cutthroatsComplete:
                this._cutthroatsCompleted = true;
                break;
            case AchieveStats._coinsGet:
                this._coinsGet += value;
                break;
            case AchieveStats._odavaraComplete:
                this._odawaraCompleted = true;
                break;
            case AchieveStats._flawlessVictoryCount:
                this._flawlessVictoryCount += value;
                break;
            case AchieveStats._handOfDestinyCount:
                this._handOfDestinyCount += value;
                break;
            case AchieveStats._killByMelee:
                this._killByMelee += value;
                break;
            case AchieveStats._killByRange:
                this._killByRange += value;
                break;
            case AchieveStats._loneTigerCount:
                this._loneTigerCount += value;
                break;
            case AchieveStats._peasantKillSamurai:
                this._peasantKillSamurai += value;
                break;
            case AchieveStats._totalDamageDealed:
                this._totalDamageDealed += value;
                break;
        }
        // The flag is raised for every call once stats are valid, including stat values that match
        // no case. Any call therefore triggers a full write on the next frame.
        this.m_bStoreStats = true;
    }

    /// <summary>
    /// Builds a new CrossAchievement from the record's current name, description and flag. Later
    /// unlocks do not change the returned object. Ids absent from the table return null.
    /// </summary>
    public CrossAchievement CreateAchievement(Achievement achievementId)
    {
        var achievement = m_Achievements.FirstOrDefault(x => x.m_eAchievementID == achievementId);
        if (achievement != null)
        {
            return new CrossAchievement(achievementId, achievement.m_strName, achievement.m_strDescription, achievement.m_bAchieved); 
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Uses a linear search of the table. Unknown ids return false, as does anything not yet
    /// unlocked locally or loaded from Steam.
    /// </summary>
    public bool IsAchievementComplete(Achievement achievementId)
    {
        var achievement = m_Achievements.FirstOrDefault(x => x.m_eAchievementID == achievementId);
        return achievement == null ? false : achievement.m_bAchieved;
    }

    /// <summary>
    /// Collects achieved ids that are not listed in Game.I.Me.AchievementReward, or every achieved
    /// id when that list is null. They go to the emitter in one batch, and the call is skipped when
    /// nothing qualifies.
    /// </summary>
    public void CheckUserAchievements()
    {
        var userAchievements = new List<int>();
        foreach (var ach in this.m_Achievements)
        {
            if (ach.m_bAchieved)
            {
                  if(Game.I.Me.AchievementReward == null || Game.I.Me.AchievementReward.All(x => x != (int)ach.m_eAchievementID))
                      userAchievements.Add((int)ach.m_eAchievementID);
            }
        }
        if (userAchievements.Count > 0)
        {
            GameState.Instance.Emiter.UnlockAchievement(userAchievements);
        }
    }

    /// <summary>
    /// Performs the same icon conversion as the fetch callback, but synchronously for the given
    /// achievement. It returns null when Steam reports no image size or a zero dimension.
    /// </summary>
    public Texture2D GetAchievementTexture(Achievement ach)
    {
        int iconHandle = SteamUserStats.GetAchievementIcon(ach.ToString());
        uint unWidth;
        uint unHeight;
        if (SteamUtils.GetImageSize(iconHandle, out unWidth, out unHeight) && unWidth > 0U && unHeight > 0U)
        {
            byte[] array = new byte[(int)(unWidth * unHeight * 4U)];
            SteamUtils.GetImageRGBA(iconHandle, array, (int)(unWidth * unHeight) * 4);
            Texture2D texture2D = new Texture2D((int)unWidth, (int)unHeight, TextureFormat.RGBA32, false, false);
            for (int i = 3; i < array.Length; i += 4)
            {
                if (array[i - 1] + array[i - 2] + array[i - 3] < 200)
                    array[i] = 0;
            }
            texture2D.LoadRawTextureData(array);
            texture2D.Apply();
            return texture2D;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The local flag is set first so the Update loop skips this entry from now on. SetAchievement
    /// records the unlock in Steam's user stats, and raising m_bStoreStats lets the end of the
    /// current Update commit it with StoreStats.
    /// </summary>
    private void UnlockAchievement(Achievement_t achievement)
    {
        achievement.m_bAchieved = true;
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
        var list = new List<int>();
        list.Add((int)achievement.m_eAchievementID);
        // Each unlock notifies the emitter with a one-element list, unlike the batch built in
        // CheckUserAchievements.
        GameState.Instance.Emiter.UnlockAchievement(list);
        this.m_bStoreStats = true;
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // The CGameID is compared as its ulong value with the callback's game ID.
        if ((ulong)this.m_GameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("Received stats and achievements from Steam\n");
                // Marking stats valid here enables both the unlock checks in Update and the input
                // to ChangeAchieveStats.
                this.m_bStatsValid = true;
                Achievement_t[] array = this.m_Achievements;
                foreach (Achievement_t achievement_t in array)
                {
                    // The unlock flag is read directly into the record's m_bAchieved field through
                    // the out argument.
                    bool flag = SteamUserStats.GetAchievement(achievement_t.m_eAchievementID.ToString(), out achievement_t.m_bAchieved);
                    if (flag)
                    {
                        achievement_t.m_strName = SteamUserStats.GetAchievementDisplayAttribute(achievement_t.m_eAchievementID.ToString(), "name");
                        achievement_t.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(achievement_t.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        // When the lookup fails, the name and description keep their previous
                        // values.
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement_t.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }
                // These calls replace the in-memory counters with Steam's values. When reached
                // from OnUserStatsStored, they overwrite any local values the failed store did not
                // save.
                SteamUserStats.GetStat("TotalDamageDealed", out this._totalDamageDealed);
                SteamUserStats.GetStat("FlawlessVictoryCount", out this._flawlessVictoryCount);
                SteamUserStats.GetStat("LoneTigerCount", out this._loneTigerCount);
                SteamUserStats.GetStat("HandOfDestinyCount", out this._handOfDestinyCount);
                SteamUserStats.GetStat("CoinsGet", out this._coinsGet);
                SteamUserStats.GetStat("KillByRange", out this._killByRange);
                SteamUserStats.GetStat("KillByMelee", out this._killByMelee);
                SteamUserStats.GetStat("PeasantKillSamurai", out this._peasantKillSamurai);
                SteamUserStats.GetStat("CampaignsPassedCount", out this._campaignsPassedCount);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Logs the result of StoreStats for this game and reloads values when Steam rejects some of
    /// them.
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if ((ulong)this.m_GameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("StoreStats - success");
            }
            else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
            {
                Debug.Log("StoreStats - some failed to validate");
                // Builds an OK result carrying this game's ID, so both checks in
                // OnUserStatsReceived pass and flags and counters are read back from Steam.
                UserStatsReceived_t pCallback2 = default(UserStatsReceived_t);
                pCallback2.m_eResult = EResult.k_EResultOK;
                pCallback2.m_nGameID = (ulong)this.m_GameID;
                this.OnUserStatsReceived(pCallback2);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Only logs the result for this game; no state changes here.
    /// </summary>
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        if ((ulong)this.m_GameID == pCallback.m_nGameID)
        {
            // A zero max progress is logged as an unlock, and anything else is logged as progress
            // with its current and maximum values.
            if (pCallback.m_nMaxProgress == 0U)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log(string.Concat(new object[]
                {
                    "Achievement '",
                    pCallback.m_rgchAchievementName,
                    "' progress callback, (",
                    pCallback.m_nCurProgress,
                    ",",
                    pCallback.m_nMaxProgress,
                    ")"
                }));
            }
        }
    }
}
