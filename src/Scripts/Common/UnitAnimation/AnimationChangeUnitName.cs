/*
 * Renames a unit in the logic map, not in its view, when the queue reaches this step; the change
 * applies at play time rather than when the step is built.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationChangeUnitName : IAnimation
    {
        private string _unitId;
        private string _name;
        public AnimationChangeUnitName(string unitId,string newName)
        {
            _unitId = unitId;
            _name = newName;
        }

        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_unitId);
            // Unknown ids are ignored.
            if (unit == null)
                return;
            unit.Name = _name;
        }
    }
}
