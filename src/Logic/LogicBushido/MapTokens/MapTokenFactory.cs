/*
 * Maps each token type to a new instance of its effect class. Any type not listed, such as None,
 * yields null, which callers must not apply.
 */
namespace Assets.Logic.LogicBushido.MapTokens
{
	public static class MapTokenFactory
	{
		public static IMapToken GetTokenByType(MapTokenType type)
		{
			switch (type)
			{
				case MapTokenType.Armor:
					return new ArmorToken();
				case MapTokenType.Heal:
					return new FullHealToken();
				case MapTokenType.WinFlag:
					return new WinFlagToken();
				case MapTokenType.Boiler:
					return new BoilerToken();
				case MapTokenType.Moral:
					return new MoralToken();
				case MapTokenType.ManTrap:
					return new ManTrapToken();
				case MapTokenType.HeavySpear:
					return new HeavySpearToken();
				case MapTokenType.GrindingWheel:
					return new TokenGrindingWheel();
				default:
					return null;
			}
		}
	}
}
