/*
 * Base class that calls `OneRoundDo` on every Do. It records the turn and round of the first Do
 * and never updates them after that.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
	public abstract class AbilityOneRound : Ability {
		protected AbilityOneRound() {}

		protected abstract void OneRoundDo();

		public override bool IsNeedToDelete() {
			// Both the start turn and the start round must be behind the current ones. Example:
			// started turn 3 round 1; turn 4 round 1 keeps it, and turn 4 round 2 removes it.
			return _startWorkOnStep != -1 && _startWorkOnRound != -1 && _startWorkOnStep < GameState.Instance.CurrentRoom.TurnNo
			       && _startWorkOnRound < GameState.Instance.CurrentRoom.RoundNow;
		}

		public override void Do() {
			// Only the first call records the start. The hook below runs on every call, including
			// this first one.
			if (_startWorkOnStep == -1 && _startWorkOnRound == -1) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				_startWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
			}
			OneRoundDo();
		}
	}
}
