/*
 * Base class that calls `OnceOnCurrentRoundDo` on the first Do and again on any Do made after
 * `TurnNo` has changed. Removal depends on `_currentRound` falling behind `RoundNow`.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
	public abstract class AbilityOnceOnCurrentRound : Ability {
		protected AbilityOnceOnCurrentRound() {}

		protected abstract void OnceOnCurrentRoundDo();

		public override bool IsNeedToDelete() {
			return _currentRound < GameState.Instance.CurrentRoom.RoundNow;
		}

		public override void Do() {
			// -1 in both fields means never started. Storing the current turn here also stops the
			// second check below from firing again in the same call.
			if (_startWorkOnStep == -1 && _startWorkOnRound == -1) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				_startWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
				OnceOnCurrentRoundDo();
			}
			// Example: started on turn 4; a Do on turn 4 is skipped, and a Do on turn 5 stores 5
			// and fires.
			if (_startWorkOnStep != GameState.Instance.CurrentRoom.TurnNo) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				OnceOnCurrentRoundDo();
			}
		}
	}
}
