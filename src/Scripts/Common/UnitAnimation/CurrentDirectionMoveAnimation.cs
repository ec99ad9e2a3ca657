/*
 * Moves one unit's view to a target hex through CurrentDirectionMoveTo and finishes when that view
 * reports all animations complete.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class CurrentDirectionMoveAnimation : IAnimation
    {
        string _uniqId;
        UnitView _unit;
        Hex _toHex;

        /// <summary>
        /// The pair holds the unit's unique id in Item1 and the target hex in Item2.
        /// </summary>
        public CurrentDirectionMoveAnimation(Pair<string, Hex> movepair)
        {
            _uniqId = movepair.Item1;
            _toHex = movepair.Item2;
        }

        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_uniqId);
            _unit.CurrentDirectionMoveTo(_toHex);
        }

        /// <summary>
        /// Calling this before Play fails, since _unit is set only in Play.
        /// </summary>
        public bool IsComplete()
        {
            return _unit.IsAllAnimationComplete();
        }
        #endregion
    }
}
