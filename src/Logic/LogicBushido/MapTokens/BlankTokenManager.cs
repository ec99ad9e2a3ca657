/*
 * Token manager that does nothing: CheckNewToken is empty, so tokens never spawn or resolve.
 */
namespace Assets.Logic.LogicBushido.MapTokens
{
	public class BlankTokenManager : IMapTokenManager
	{
		public void CheckNewToken()
		{
			
		}
	}
}
