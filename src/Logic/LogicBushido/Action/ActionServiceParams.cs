using System;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// Service data sent with an action: a unique Id (confirmations and the replay log are keyed
    /// on it), the sender's UserId (ActionMoveUnit checks the unit's owner against it) and the room
    /// hashes on the sending and the receiving side, compared to detect a desync. Id and UserId are
    /// filled on construction; JSON reading overwrites them with the sent values.
    /// </summary>
    public class ActionServiceParams
    {
        public string Id;
        public string UserId;
        public string RoomHashSender;
        public string RoomHashReciever;

        public ActionServiceParams()
        {
            Id = Guid.NewGuid().ToString();
            UserId = GameState.Instance.MyId;
        }
    }
}
