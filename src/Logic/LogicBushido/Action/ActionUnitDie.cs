/*
 * Shows a unit's death. The constructor reads the unit id from a StringParams payload, and Do
 * queues the DieUnit animation before telling the view updater that the unit died.
 */
namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Tools;
    using Assets.Logic.LogicBushido.Views;

    public class ActionUnitDie : BushidoAction
	{
		private string unitId;
		
		public ActionUnitDie(ActionType type, object data) : base(type, data)
		{
			StringParams unitParams = Utils.DeSerialize<StringParams>(_data);
			unitId = unitParams.Param;
		}
		
		public override void Do()
		{
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.DieUnit, unitId, null, null, null);
			GameState.Instance.ViewUpdater.UnitDie(unitId);
		}
	}
}
