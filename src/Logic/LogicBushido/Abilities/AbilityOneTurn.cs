/*
 * Base class that calls `OneTurnDo` on every Do and records the turn and round of the first Do. It
 * is removed as soon as `TurnNo` passes the recorded turn, whatever the round.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
	public abstract class AbilityOneTurn : Ability {
		protected AbilityOneTurn() {}

		protected abstract void OneTurnDo();

		public override bool IsNeedToDelete() {
			// The round is recorded but is not part of this check. Example: started turn 3,
			// removed from turn 4 onward.
			return _startWorkOnStep != -1 && _startWorkOnRound != -1 && _startWorkOnStep < GameState.Instance.CurrentRoom.TurnNo;
		}

		public override void Do() {
			if (_startWorkOnStep == -1 && _startWorkOnRound == -1) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				_startWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
			}
			OneTurnDo();
		}
	}
}
