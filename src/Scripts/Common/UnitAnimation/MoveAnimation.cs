/*
 * Moves one unit to a target hex; the pair carries the unit id in Item1 and the destination in
 * Item2.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class MoveAnimation : IAnimation
    {
        private string _uniqId;
        private UnitView _unit;
        private Hex _toHex;

        public MoveAnimation(Pair<string, Hex> movepair)
        {
            _uniqId = movepair.Item1;
            _toHex = movepair.Item2;
        }

        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_uniqId);
            _unit.MoveTo(_toHex);
        }

        public bool IsComplete()
        {
            // Waits for every animation on the unit, not just the walk, and needs Play to have set
            // _unit.
            return _unit.IsAllAnimationComplete();
        }
    }
}
