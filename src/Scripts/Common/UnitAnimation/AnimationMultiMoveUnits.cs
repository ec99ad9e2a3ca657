/*
 * Starts several unit views moving, each to its own target hex, all in one step.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using System.Collections.Generic;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationMultiMoveUnits : IAnimation
    {
        private Dictionary<string, Hex> _units;
        UnitView _unit;

        public AnimationMultiMoveUnits(Dictionary<string, Hex> units)
        {
            _units = units;
        }
        #region IAnimation implementation
        /// <summary>
        /// Completion follows only the first view enumerated from the dictionary. With an empty
        /// dictionary, _unit stays null and this never returns true.
        /// </summary>
        public bool IsComplete()
        {
            return _unit != null && _unit.IsAllAnimationComplete();
        }

        public void Play(AnimationViewController controller)
        {
            // This reset makes a repeated Play track the first unit of the new run.
            _unit = null;
            foreach (KeyValuePair<string, Hex> item in _units)
            {
                UnitView u = controller.GetUnitAnimator(item.Key);
                if (_unit == null)
                    _unit = u;
                u.CurrentDirectionMoveTo(item.Value);
            }
        }
        #endregion
    }
}
