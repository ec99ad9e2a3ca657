/*
 * Base class that calls `OnceOnTurnDo` at most once per distinct `TurnNo`. Do is sealed, so
 * subclasses cannot bypass this per-turn gate.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
	public abstract class AbilityOnceOnTurn : Ability {
		protected AbilityOnceOnTurn() {}

		protected abstract void OnceOnTurnDo();

		public sealed override void Do() {
			// Example: stored 5 and current turn 5 does nothing; current turn 6 stores 6 and fires
			// once.
			if (_startWorkOnStep != GameState.Instance.CurrentRoom.TurnNo) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				OnceOnTurnDo();
			}
		}
	}
}
