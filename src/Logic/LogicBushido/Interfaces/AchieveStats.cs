/*
 * Fourteen counters with values 0 to 13 and no gaps, each named with a leading underscore.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Interfaces
{
    public enum AchieveStats
    {
        _totalDamageDealed = 0,
        _flawlessVictoryCount = 1,
        _loneTigerCount = 2,
        _handOfDestinyCount = 3,
        _coinsGet = 4,
        _killByRange = 5,
        _killByMelee = 6,
        _peasantKillSamurai = 7,
        _odavaraComplete = 8,
        /// <summary>
        /// Names that start with a digit need the leading underscore to be valid C# identifiers.
        /// </summary>
        _1vs3 = 9,
        _1vs5 = 10,
        _1vs8 = 11,
        _cutthroatsComplete = 12,
        _samuraiComplete = 13,
    }
}
