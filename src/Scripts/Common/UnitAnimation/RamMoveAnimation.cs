/*
 * Plays a ram move of one unit to a target hex, with the unit id in Item1 and the destination in
 * Item2, and finishes when all of the unit's animations have ended.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class RamMoveAnimation : IAnimation
    {
        private string _uniqId;
        private UnitView _unit;
        private Hex _toHex;

        public RamMoveAnimation(Pair<string, Hex> movepair)
        {
            _uniqId = movepair.Item1;
            _toHex = movepair.Item2;
        }

        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_uniqId);
            _unit.DoRamMove(_toHex);
        }

        public bool IsComplete()
        {
            // Play must run first to set _unit.
            return _unit.IsAllAnimationComplete();
        }
    }
}
