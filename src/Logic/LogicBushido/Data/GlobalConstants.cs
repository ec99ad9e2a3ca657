/*
 * Holds shared constants such as MAX_MORAL, which is 20.
 */
namespace Assets.Logic.LogicBushido.Data
{
	public class GlobalConstants
	{
        public const int MAX_MORAL = 20;
	}
}
