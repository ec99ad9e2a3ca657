/*
 * Moves a unit to the cell that GetMirrorCell gives for a received cell, measured from the unit's
 * own cell. The constructor reads the payload and resolves the unit at once. Do returns quietly on
 * a dead unit, a missing cell, no mirror cell, or an impassable mirror cell.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionMoveUnitMirrorCell : BushidoAction
	{
		private MirrorCellParams par;
		private Unit _attackUnit;
		private CellData Cell;

		public ActionMoveUnitMirrorCell(ActionType type, object data) : base(type, data)
		{
			// The payload is read and the unit is looked up here in the constructor, so Do works
			// with the unit object found at construction.
			par = Utils.DeSerialize<MirrorCellParams>(_data);
			_attackUnit = map.GetUnitByUniqId(par.attackerUnitUniqId);
			Cell = par.Cell;
		}

		public override void Do()
		{
			if (!_attackUnit.IsLive || (Cell == null))
				return;

			// The mirror is taken from the attacker's current cell at the time Do runs, not from
			// where it stood when the action was built.
			CellData c =  map.GetUnitCell(_attackUnit.UniqId).GetMirrorCell(Cell);
			if (c == null)
				return;

			if (map.IsFullPassability(c))
			{
				MakeMoveByAbility(_attackUnit, c.Hex);
			}
		}
	}

	public class MirrorCellParams
	{
		public string attackerUnitUniqId; 
		public CellData Cell;
	}
}
