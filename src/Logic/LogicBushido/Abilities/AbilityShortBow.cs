/*
 * Bow debuff variant whose debuff range is 4.
 */
namespace Assets.Logic.LogicBushido.Abilities
{
	public class AbilityShortBow : AbilityBowDebuf
	{
		public AbilityShortBow()
		{
		}

		protected override int RangeForDebuf { get { return 4; } }
	}
}
