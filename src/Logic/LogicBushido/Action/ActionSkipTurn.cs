namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The current unit gives up its turn for now and acts again at the end of this round; the
    /// action carries no data. The room allows one skip per unit and round.
    /// </summary>
    public class ActionSkipTurn : BushidoAction
    {
        public ActionSkipTurn(ActionType type, object data) : base(type, data) {}

        public override void Do()
        {
            _currentRoom.SkipTurn();
        }
    }
}
