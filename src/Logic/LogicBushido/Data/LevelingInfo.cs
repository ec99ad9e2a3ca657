/*
 * Experience needed and gained per level, each keyed by level, plus a WarPoint value.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class LevelingInfo
    {
        public int WarPoint;
        public Dictionary<int, int> ExpNeedForLevel;
        public Dictionary<int, int> ExpGainOnLevel;
    }
}
