/*
 * Adds one unit to the map through the AddSingleUnitToMap game action and then sets up its view;
 * it completes at once.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationAddUnitToMap : IAnimation
    {
        private UnitAdderData unitData;

        public AnimationAddUnitToMap(UnitAdderData unitData)
        {
            this.unitData = unitData;
        }

        public void Play(AnimationViewController controller)
        {
            // The action runs before SetupSingleUnit, which gets the id of the unit just added.
            GameController.ExecuteAction(ActionType.AddSingleUnitToMap, unitData, null);
            controller.SetupSingleUnit(unitData.UnitDynamic.UniqId);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
