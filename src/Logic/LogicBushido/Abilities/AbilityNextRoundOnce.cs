/*
 * Runs a subclass hook exactly once, on the first Do call made in a round later than the round of
 * its first Do call. The first Do records the round in `_startWorkOnRound`, and later calls
 * compare it with `RoundNow`. `_isNeedToDelete` is the only opted-in JSON property declared here,
 * so the fired state survives serialization.
 */
using Newtonsoft.Json;
using Assets.Logic.LogicBushido.JsonDotNet.Source;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    [JsonConverter(typeof(AbilityConverter))]
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class AbilityNextRoundOnce : Ability {
		/// <summary>
		/// Set to true just before `NextRoundDo` runs. It blocks any later firing and is also what
		/// `IsNeedToDelete` reports.
		/// </summary>
		[JsonProperty]
		private bool _isNeedToDelete;

		protected AbilityNextRoundOnce() {}

		public override void Do() {
			// -1 means no round has been recorded yet. Example: the first Do in round 3 stores 3
			// and does nothing more, because 3 < 3 fails.
			if (_startWorkOnRound == -1) {
				_startWorkOnRound = GameState.Instance.CurrentRoom.RoundNow;
			}
			// Continuing the example, a Do in round 4 passes 3 < 4, sets the flag first and then
			// calls the hook. Any further Do is stopped by the flag.
			if (_startWorkOnRound != -1 && _startWorkOnRound < GameState.Instance.CurrentRoom.RoundNow && !_isNeedToDelete) {
				_isNeedToDelete = true;
				NextRoundDo();
			}
		}

		public override bool IsNeedToDelete() {
			return _isNeedToDelete;
		}


		protected abstract void NextRoundDo();
	}
}
