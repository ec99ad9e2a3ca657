/*
 * Replay list entry holding the database id, the metadata and a float rating.
 */
using Assets.Logic.LogicBushido.Data.GameReplay;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class ReplayGetterData
    {
        public string DatabaseReplayId;
        public ReplayMetaData MetaData;
        public float Rating;
    }

    /// <summary>
    /// One arena leaderboard row: a user name with its win count.
    /// </summary>
    public class PlayerArenaRating
    {
        public string UserName;
        public int WinCount;
    }
}
