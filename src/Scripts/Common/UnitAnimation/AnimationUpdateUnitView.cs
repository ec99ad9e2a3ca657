/*
 * Rebuilds one unit's view from its data (base visuals, health bar and armor bar), then completes
 * immediately.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationUpdateUnitView : IAnimation
    {
        string _uniqId;
        public AnimationUpdateUnitView(string uniqId)
        {
            _uniqId = uniqId;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            UnitView unit = controller.GetUnitAnimator(_uniqId);
            // A missing view is skipped. Both bars are initialized from unit.Data after UpdateBase
            // has run.
            if (unit != null)
            {
                unit.UpdateBase();
                unit.HealthBar.Init(unit.Data);
                unit.ArmorBar.Init(unit.Data);
            }
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
