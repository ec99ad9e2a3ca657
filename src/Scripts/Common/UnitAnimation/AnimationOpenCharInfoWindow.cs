/*
 * Shows or hides the character info panel for a unit, depending on the open flag, and completes
 * immediately.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationOpenCharInfoWindow : IAnimation
    {
        string _uniqId;
        bool _open;
        public AnimationOpenCharInfoWindow(string uniqId, bool open)
        {
            _uniqId = uniqId;
            _open = open;
        }
        public void Play(AnimationViewController controller)
        {
            // When opening, the unit is looked up by unique id on the dynamic map at play time,
            // not when the step is built.
            if (_open)
                CharInfoController.I.OnUnitInfoShow( GameState.Instance.DynamycMap.GetUnitByUniqId(_uniqId));
            else
                CharInfoController.I.Hide();
        }
        public bool IsComplete()
        {
            return true;
        }
    }
}
