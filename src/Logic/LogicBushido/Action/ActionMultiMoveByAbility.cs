/*
 * Moves several units at once without showing each move. Every unit is placed through
 * MakeMoveNoShow and its destination is recorded. Then one MultiMoveUnit animation covers them
 * all, followed by one EndUnitMove per unit, in payload order.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionMultiMoveByAbility : BushidoAction
	{
		public ActionMultiMoveByAbility(ActionType type, object data) : base(type, data)
		{
		}

		public override void Do()
		{
			List<MoveByAbilityParams> pars = Utils.DeSerialize<List<MoveByAbilityParams>>(_data);
		
			Dictionary<string, Hex> move = new Dictionary<string, Hex>();
			// Every move happens before any animation is queued, so the view gets the whole set of
			// moves together.
			foreach (MoveByAbilityParams par in pars)
			{
				MakeMoveNoShow(GameState.Instance.DynamycMap.GetUnitByUniqId(par.UnitUniqId), par.Hex);
				// Dictionary.Add throws on a repeated unit id. Units earlier in the list have
				// already been moved by then.
				move.Add(par.UnitUniqId, par.Hex);
			}
			GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultiMoveUnit, move);
			foreach (MoveByAbilityParams par in pars)
			{
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndUnitMove, par.UnitUniqId);
			}			
		}
	}
}
