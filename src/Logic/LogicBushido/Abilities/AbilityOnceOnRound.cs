/*
 * Base class that calls `OnceOnRoundDo` on its first Do and again whenever Do sees a new `TurnNo`.
 * It is removed only once both the stored turn and the stored round are behind the current ones.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities {
	public abstract class AbilityOnceOnRound : Ability {
		protected AbilityOnceOnRound() {}

		protected abstract void OnceOnRoundDo();

		public override bool IsNeedToDelete() {
			// Do moves `_startWorkOnStep` up to the current turn, so the turn part holds only when
			// this is asked before Do has run in the current turn. Example: stored turn 6 and
			// round 2, current turn 7 and round 3 means delete.
			return _startWorkOnStep != -1 && _startWorkOnRound != -1 && _startWorkOnStep < GameState.Instance.CurrentRoom.TurnNo
			       && _startWorkOnRound < GameState.Instance.CurrentRoom.RoundNow;
		}

		public override void Do() {
			// The first call records both values and fires. Recording the turn keeps the next
			// check from firing a second time in the same call.
			if (_startWorkOnStep == -1 && _startWorkOnRound == -1) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				_startWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
				OnceOnRoundDo();
			}
			if (_startWorkOnStep != GameState.Instance.CurrentRoom.TurnNo) {
				_startWorkOnStep = GameState.Instance.CurrentRoom.TurnNo;
				OnceOnRoundDo();
			}
		}
	}
}
