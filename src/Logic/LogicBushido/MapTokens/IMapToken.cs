using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.MapTokens
{
	/// <summary>
	/// The effect of a token on the unit that takes it.
	/// </summary>
	public interface IMapToken
	{
		void ApplyToken(Unit unit);
	}
}
