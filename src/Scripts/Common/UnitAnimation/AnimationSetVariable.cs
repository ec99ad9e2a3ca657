/*
 * Sets a named single-player room variable, then has the view updater recheck single-player
 * conditions. Finishing a mission also hides the main window controller.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Assets.Scripts.Common.UnitAnimation;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using System;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationSetVariable : IAnimation
    {
        string name;
        string value;

        public AnimationSetVariable(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// The room is cast directly, so outside a SinglePlayerRoom this throws
        /// InvalidCastException. Only the exact pair State and FinishMission hides
        /// WindowController.I.
        /// </summary>
        public void Play(AnimationViewController controller)
        {            
            ((SinglePlayerRoom)GameState.Instance.CurrentRoom).SetVariable(name, value);
            GameState.Instance.ViewUpdater.CheckSinglePlayerCondition();
            if (name.Equals("State") && value.Equals("FinishMission"))
            {
                (WindowController.I).gameObject.SetActive(false);
            }
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
