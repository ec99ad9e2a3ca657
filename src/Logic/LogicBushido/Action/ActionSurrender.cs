using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The player whose id is the parameter gives up the battle: the room marks the player as
    /// surrendered, so the abilities of that player's units stop working, and every unit of that
    /// player falls. The battle then ends the usual way, with the other player as the winner.
    /// </summary>
    public class ActionSurrender : BushidoAction
    {
        protected StringParams par;

        public ActionSurrender(ActionType type, object data) : base(type, data) {}

        protected void FillParams()
        {
            par = Utils.DeSerialize<StringParams>(_data);
        }

        public override void Do()
        {
            FillParams();
            _currentRoom.SetPlayerSurrender(par.Param);

            // The list is a copy, so units leaving the map while they fall do not disturb it.
            foreach (var unit in map.GetAllyUnit(par.Param))
            {
                if (!unit.IsLive)
                {
                    continue;
                }
                KillUnit(unit);
                UnitDie(unit);
            }
        }
    }
}
