/*
 * Opens the unit level-up window with a list of units, each paired with a flag, and an experience
 * amount. The step is held until WindowManager reports that window inactive.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using System.Collections.Generic;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationUnitsLevelUp : IAnimation
    {
        List<KeyValuePair<string, bool>> _units;
        int _exp;

        public AnimationUnitsLevelUp(List<KeyValuePair<string, bool>> units, int exp)
        {
            _units = units;
            _exp = exp;
        }
        #region IAnimation implementation
        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.UnitLevelUp);
        }

        public void Play(AnimationViewController controller)
        {
            // Load comes before Show, which reaches the window through
            // UnitLevelUpWindowController.Instance.
            WindowManager.Instance.Load(WindowManager.WindowName.UnitLevelUp);
            UnitLevelUpWindowController.Instance.Show(_units, _exp);
        }
        #endregion
    }
}
