/*
 * Asks the current room to start a new round for one unit, but only while the turn number is still
 * the one captured at construction; it never waits.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class EndRoundNoAnimation : IAnimation
    {
        private string _unitId;
        private int _turnNow;
        private UnitView _unit;
        private HelperTimer _timer;

        public EndRoundNoAnimation(string unit)
        {
            _unitId = unit;
            // Snapshot of the turn number. If 7 is captured here and the room's TurnNo is 8 when
            // Play runs, Play does nothing.
            _turnNow = GameState.Instance.CurrentRoom.TurnNo;
        }

        public void Play(AnimationViewController controller)
        {
            if (_turnNow == GameState.Instance.CurrentRoom.TurnNo)
                GameState.Instance.CurrentRoom.SendStartNewRoundIfUnitTurn(_unitId);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
