namespace Assets.Logic.LogicBushido.MapTokens
{
	/// <summary>
	/// Spawns and applies map tokens; the room calls CheckNewToken at each new round.
	/// </summary>
	public interface IMapTokenManager
	{
		void CheckNewToken();
	}
}
