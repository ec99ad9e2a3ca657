/*
 * Snapshot of one replay step: the units' states, the map token manager, the unit queue and the
 * animations to play. GameReplayRoom.SetUnitCurrentState reads the units, token manager and queue
 * from it. Animations starts as an empty list; the other three are null until set.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.MapTokens;

namespace Assets.Logic.LogicBushido.Data.GameReplay
{
    public class ReplayStepHolder
    {
        private MapTokenManager _mapTokenManager;
        private List<ReplayUnitData> _units;

        private List<ReplayAnimation> _animations =
            new List<ReplayAnimation>();

        private List<string> _unitQueue;

        public MapTokenManager MapTokenManager
        {
            get { return _mapTokenManager; }
            set { _mapTokenManager = value; }
        }

        public List<ReplayAnimation> Animations
        {
            get { return _animations; }
            set { _animations = value; }
        }

        public List<string> UnitQueue
        {
            get { return _unitQueue; }
            set { _unitQueue = value; }
        }

        public List<ReplayUnitData> Units
        {
            get { return _units; }
            set { _units = value; }
        }
    }
}
