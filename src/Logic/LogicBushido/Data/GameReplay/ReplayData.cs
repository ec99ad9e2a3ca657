/*
 * Bundles a whole replay: its id, the map data a GameReplayRoom is built from, and the list of
 * step snapshots. All three are null until assigned.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.GameReplay
{
    public class ReplayData
    {
        private List<ReplayStepHolder> _holdersList = null;
        private ReplayMapData _replayMapData = null;
        private string _replayId;

        public string ReplayId
        {
            get { return _replayId; }
            set { _replayId = value; }
        }

        public ReplayMapData ReplayMapData
        {
            get { return _replayMapData; }
            set { _replayMapData = value; }
        }

        public List<ReplayStepHolder> HoldersList
        {
            get { return _holdersList; }
            set { _holdersList = value; }
        }
    }
}
