/*
 * Moves a unit up to 3 along a direction computed from the target's hex and this ability's unit's
 * hex, using the movement base class. It then queues a refresh of available moves.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityProvocation : AbilityMoveUnitOnDirection {
        public AbilityProvocation() {}

        protected override int RangeForMove {
            get { return 3; }
        }

        protected override int Direction {
            get {
                // The target hex is passed first and the owner hex second. Swapping them would
                // change the direction the base class moves along.
                return Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(Data.TargetUnitUniqId), GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId));
            }
        }

        /// <summary>
        /// The unit argument is ignored, so every unit gets the same direction.
        /// </summary>
        public override int GetDirection(Unit unit) {
            return Direction;
        }

        protected override void AfterMoveDo() {
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove, null, null, null, null);
        }
    }
}
