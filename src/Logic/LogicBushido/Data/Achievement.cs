/*
 * Achievement identifiers, most in three-tier groups whose names carry the threshold, such as 500,
 * 1000 and 3000 for damage.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public enum Achievement
    {
        ACH_500_DMG = 0,
        ACH_1000_DMG = 1,
        ACH_3000_DMG = 2,
        ACH_FLAWLESS_VICTORY_1 = 3,
        ACH_FLAWLESS_VICTORY_5 = 4,
        ACH_FLAWLESS_VICTORY_15 = 5,
        ACH_LONE_TIGER_10 = 6,
        ACH_LONE_TIGER_50 = 7,
        ACH_LONE_TIGER_100 = 8,
        ACH_HANDOFDESTINY_10 = 9,
        ACH_HANDOFDESTINY_50 = 10,
        ACH_HANDOFDESTINY_100 = 11,
        /// <summary>
        /// Value 12 is unused and numbering resumes at 13, so the 27 members do not map onto
        /// indexes 0 to 26.
        /// </summary>
        ACH_COINS_500 = 13,
        ACH_COINS_1000 = 14,
        ACH_COINS_5000 = 15,
        ACH_KILLBYRANGE_10 = 16,
        ACH_KILLBYRANGE_50 = 17,
        ACH_KILLBYRANGE_200 = 18,
        ACH_1VS3 = 19,
        ACH_1VS5 = 20,
        ACH_1VS8 = 21,
        ACH_KILLBYMELEE_10 = 22,
        ACH_KILLBYMELEE_50 = 23,
        ACH_KILLBYMELEE_200 = 24,
        ACH_PEASANTKILLSAMURAI = 25,
        ACH_CAMP_CUTTHROATS = 26,
        ACH_CAMP_SAMURAI = 27,
    }
}
