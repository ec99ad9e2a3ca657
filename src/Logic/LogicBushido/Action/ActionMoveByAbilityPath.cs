/*
 * Walks a unit along a received path without spending Agility or checking who owns the unit. Do
 * marks the unit as moving, steps it hex by hex through MakeMove, then queues the end-of-move
 * animation and resets the unit. Each step queues its own Move animation.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionMoveByAbilityPath : BushidoAction
	{
		private MoveActionParams par;

		private List<Hex> _hexPath;
		private Unit unit;

		public ActionMoveByAbilityPath(ActionType type, object data)
			: base(type, data)
		{
		}

		public override void Do()
		{
			par = Utils.DeSerialize<MoveActionParams>(_data);

			// A missing payload, path or track ends the action before the unit's state is touched.
			if (par == null || par.Path == null || par.Path.Track == null)
				return;

			int unitStep = par.Path.Track.Count;
			unit = map.GetUnitByUniqId(par.UnitUniqId);
			unit.SetState(UnitState.Move);
			unit.FillMovePath(par.Path);

			for (int i = 0; i < unitStep; i++)
			{
				// A step is skipped when the unit has died, when the hex is the one it already
				// stands on, or when the cell is not fully passable. A skipped step does not stop
				// the loop, so the unit can still move straight to a later passable hex on the
				// track.
				if (unit.IsLive && par.Path.Track[i].Hex != map.GetUnitHex(unit.UniqId) && map.IsFullPassability(map.GetCellByHex(par.Path.Track[i].Hex)))
				{
					MakeMove(par.Path.Track[i].Hex);
				}
			}

			// EndUnitMove, Idle and ClearMovePath undo the Move state and path that were set
			// before the loop.
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndUnitMove, unit.UniqId);
			GameState.Instance.Logger.Log("Set idle to unit - " + unit.UnitCode);
			unit.SetState(UnitState.Idle);
			unit.ClearMovePath();
		}

		/// <summary>
		/// Unlike ActionMoveUnit.MakeMove, this costs no Agility and does not recalculate abilities
		/// or room effects.
		/// </summary>
		private void MakeMove(Hex hex)
		{
			map.MoveUnitTo(unit, hex);
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Move, new Pair<string, Hex>(unit.UniqId, hex));
		}
	}
}
