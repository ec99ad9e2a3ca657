/*
 * Plays a card in the current room. Do parses a payload holding the card and its ability data and
 * hands both to the room's UseCard.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Abilities;
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data.Cards;
    using Assets.Logic.LogicBushido.Tools;

    public class ActionUseCard : BushidoAction
	{
		private UseCardActionParams par;
		
		public ActionUseCard(ActionType type, object data) : base(type, data)
		{
		}
		
		public override void Do()
		{
			// The payload is parsed when Do runs, not in the constructor.
			par = Utils.DeSerialize<UseCardActionParams>(_data);
			GameState.Instance.CurrentRoom.UseCard(par.card, par.abilityData);
		}
		
		public class UseCardActionParams
		{
			public Card card;
			
			public AbilityData abilityData;
		}
	}
}
