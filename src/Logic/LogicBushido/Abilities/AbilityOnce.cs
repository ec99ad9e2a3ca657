/*
 * Base class whose Do calls `OnceDo` on the first call only, then reports the ability for
 * deletion.
 */
namespace Assets.Logic.LogicBushido.Abilities {
	public abstract class AbilityOnce : Ability {
		private bool _isDo;

		protected AbilityOnce() {}

		protected abstract void OnceDo();

		public override bool IsNeedToDelete() {
			return _isDo;
		}

		public override void Do() {
			if (!_isDo) {
				// The flag is set before the hook, so a nested Do call during `OnceDo` does not
				// run it again.
				_isDo = true;
				OnceDo();
			}
		}
	}
}
