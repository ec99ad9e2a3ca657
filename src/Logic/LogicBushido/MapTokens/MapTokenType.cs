namespace Assets.Logic.LogicBushido.MapTokens
{
	/// <summary>
	/// Kinds of map token. None is 0, the "no token" value of a history entry. The rest follow
	/// MapTokenFactory's order; MapTokenManager.GetRandomType draws from them in this order and
	/// campaign data stores the number, so the values must not shift.
	/// </summary>
	public enum MapTokenType
	{
		None,
		Armor,
		Heal,
		WinFlag,
		Boiler,
		Moral,
		ManTrap,
		HeavySpear,
		GrindingWheel
	}
}
