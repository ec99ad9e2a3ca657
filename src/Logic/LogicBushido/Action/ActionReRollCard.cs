/*
 * Re-rolls a player's cards. The constructor reads a player id and a card list from the raw data
 * argument and logs any failure. Do passes both to the current room's ReRollCard.
 */
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Tools;
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionReRollCard : BushidoAction
	{
		private ReRollCardStruct _reRollCards;

		public ActionReRollCard(ActionType type, object data) : base(type, data)
		{
			try
			{
				// The struct keeps its default value if deserialization throws, so PlayerId and
				// Cards stay null.
				_reRollCards = Utils.DeSerialize<ReRollCardStruct>(data);
			}
			catch (Exception ex)
			{
				GameState.Instance.Logger.LogException(ex.ToString());
			}
		}

		public override void Do()
		{
			GameState.Instance.CurrentRoom.ReRollCard(_reRollCards.PlayerId, _reRollCards.Cards);
		}

		public struct ReRollCardStruct
		{
			public string PlayerId;
			public List<Card> Cards;
		}
	}
}
