using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// Ends the current unit's turn and gives the turn to the next unit in the queue. IntParams
    /// tells who asked for it (3 the end of a turn, 4 the death of the unit holding the turn, 5 a
    /// turn missed by a player who left, 0 or a time stamp the computer, a CustomBehaviours value
    /// a campaign room); the room passes it on but takes its own time for the new turn.
    /// </summary>
    public class ActionStartNewRound : BushidoAction
    {
        private IntParams par;

        public ActionStartNewRound(ActionType type, object data) : base(type, data) {}

        public override void Do()
        {
            par = Utils.DeSerialize<IntParams>(_data);
            // With no live unit left (a draw) there is no turn to give.
            if (!_currentRoom.IsDraw())
                _currentRoom.StartNewRound(par.Param);
        }
    }
}
