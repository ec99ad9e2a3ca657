using Assets.Logic.LogicBushido.Core;

namespace Assets.Bot
{
	/// <summary>
	/// Game info of a battle against the computer: MyId is whatever SetId was last given, so the
	/// computer's turns can be worked out as the computer's user and then handed back.
	/// </summary>
	public class BotNeuronGameInfo : ClientGameInfo
	{
		private string _id = string.Empty;

		public void SetId(string id)
		{
			_id = id;
		}

		public override string GetMyId()
		{
			return _id;
		}
	}
}
