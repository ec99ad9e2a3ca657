/*
 * Abandons the current game on surrender. It clears the single-player flag, the outgoing action
 * queue and pending event actions, drops the room and shows the surrender view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Tools;
using System;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionGiveUp : BushidoAction
    {
		public ActionGiveUp(ActionType type, Object data) : base(type, data){}

		public override void Do ()
        {
			GameState.Instance.IsSinglePlayer = false;
			GameState.Instance.ActionSender.ClearQueue();
			GameEventHolder.Instance.ClearActions();

			// With no room set, a later ActionInitRoom.Do treats the next room as new and loads
			// the scene, instead of unpausing.
			GameState.Instance.CurrentRoom = null;

			GameState.Instance.ViewUpdater.Surrender ();
		}
	}
}
