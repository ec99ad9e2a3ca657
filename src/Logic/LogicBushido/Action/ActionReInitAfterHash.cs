/*
 * Rebuilds the battle after a hash mismatch. The constructor reads a room snapshot, a user id and
 * a random value. Do reports the mismatch, replaces the local room with the snapshot when the user
 * id differs from this client's id, and then reseeds randomness through a SeedRandom action.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using System;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// Payload carrying the room snapshot to adopt, the user id it relates to, and the value for
    /// SeedRandom.
    /// </summary>
    public class ReinitParams
    {
        public string UserId;
        public RoomBushido Room;
        public int Random;
    }

    public class ActionReInitAfterHash : BushidoAction
    {
        private ReinitParams ReInitPar;

        public ActionReInitAfterHash(ActionType type, object data) : base(type, data)
        {
            // A deserialization failure is logged and swallowed, which leaves ReInitPar null.
            try
            {
                ReInitPar = Utils.DeSerialize<ReinitParams>(_data);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }

            GameState.Instance.ViewUpdater.DebugLog("Room - " + ReInitPar.Room);


        }

        public override void Do()
        {
            // When there are no sender parameters, "bt" is used as the id for the report.
            GameState.Instance.ActionSender.ReportBattle(GameState.Instance.CurrentRoom.GetHashBrokenIngo(ASParams==null? "bt":ASParams.Id));

            // The room and the map view are replaced only when the payload's user id is not this
            // client's own id.
            if (!ReInitPar.UserId.Equals(GameState.Instance.MyId))
            {
                GameState.Instance.CurrentRoom = ReInitPar.Room;
                GameState.Instance.ViewUpdater.ReInitMap();
                GameState.Instance.ViewUpdater.CheckUnitBehindObjects();
            }

            // SeedRandom runs in both branches, after any room swap.
            GameController.ExecuteAction(ActionType.SeedRandom, ReInitPar.Random);
        }
    }
}
