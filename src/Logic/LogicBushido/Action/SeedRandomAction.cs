/*
 * Reseeds the game's random source. The constructor parses an int seed, and Do replaces
 * GameState.Instance.Random with a RandomManager built from that seed.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Tools;
    using Assets.Logic.LogicBushido.Views;

    internal class SeedRandomAction : BushidoAction
	{
		private int seedNumber;
		
		public SeedRandomAction(ActionType type, object data) : base(type, data)
		{
			seedNumber = Utils.DeSerialize<int>(_data);
		}
		
		public override void Do()
		{
			GameState.Instance.Random = new Data.RandomManager(seedNumber);	
		}
	}
}
