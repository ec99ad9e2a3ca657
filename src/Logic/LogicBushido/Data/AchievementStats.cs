/*
 * Per-player achievement progress: integer totals for damage, wins, coins and kills, plus
 * completion flags that start as false.
 */
namespace Assets.Logic.LogicBushido.Data
{
    public class AchievementStats
    {
        public int TotalDamageDealed;
        public int FlawlessVictoryCount;
        public int LoneTigerCount;
        public int HandOfDestinyCount;
        public int CoinsGet;
        public int KillByRange;
        public int KillByMelee;
        public int PeasantKillSamurai;
        public bool OdawaraComplete = false;
        public bool SamuraiComplete = false;
        public bool CutthroatsComplete = false;
        public bool _1vs3 = false;
        public bool _1vs5 = false;
        public bool _1vs8 = false;
    }
}
