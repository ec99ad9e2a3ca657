/*
 * Takes a unit off the map in both the game logic and the view, and completes immediately.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationRemoveUnitFromMap : IAnimation
    {
        string unitData;
        public AnimationRemoveUnitFromMap(string unitData)
        {
            this.unitData = unitData;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            // The logic removal runs first as a RemoveSingleUnitFromMap action, then the
            // controller drops the unit's view. Both use the same string.
            GameController.ExecuteAction(ActionType.RemoveSingleUnitFromMap, new StringParams(unitData));
            controller.RemoveUnitFromMap(unitData);
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
