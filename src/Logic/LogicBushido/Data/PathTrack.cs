/*
 * Records a movement route as an ordered list of TrackSteps. Each step holds a hex and the actions
 * that happen there. GetSimplePath drops the actions and returns only the hexes in step order.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Data
{
    public class PathTrack
    {
        public List<TrackStep> Track;

        public PathTrack()
        {
            Track = new List<TrackStep>();
        }

        public List<Hex> GetSimplePath()
        {
            return Track.Select(x => x.Hex).ToList();
        }

        /// <summary>
        /// Nulls each step's Hex and Actions before emptying the list, so step objects still held
        /// elsewhere are emptied too.
        /// </summary>
        public void Clear()
        {
            foreach (var step in Track)
            {
                step.Hex = null;
                if (step.Actions != null)
                {
                    step.Actions.Clear();
                }
                step.Actions = null;
            }
            Track.Clear();
        }

        public class TrackAction
        {
            public TrackActionE Action;
            public object Value;
        }

        public class TrackStep
        {
            public Hex Hex;
            public List<TrackAction> Actions;

            public TrackStep()
            {
                Actions = new List<TrackAction>();
            }

            /// <summary>
            /// True when at least one action on this step is AttackUnit.
            /// </summary>
            public bool HasAttackAction
            {
                get
                {
                    return Actions.FirstOrDefault(x => x.Action == TrackActionE.AttackUnit) != null;
                }
            }
        }

        public enum TrackActionE
        {
            ControlZoneStop = 0,
            AttackUnit = 1,
            UseEnviroment = 2,
            ApplyCellEffect = 3,
        }
    }
}
