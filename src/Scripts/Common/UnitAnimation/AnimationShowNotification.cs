/*
 * Shows one of three fixed notifications on a unit's view, chosen by the notification type, and
 * completes immediately.
 */
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationShowNotification : IAnimation
    {
        string _unitId;
        UnitNotificationType _notificationType;

        public AnimationShowNotification(string unitId, UnitNotificationType notificationType)
        {
            _unitId = unitId;
            _notificationType = notificationType;
        }
        #region IAnimation implementation

        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            UnitView unit = controller.GetUnitAnimator(_unitId);
            // A unit with no view is skipped instead of failing.
            if (unit == null)
                return;
            // Each handled type passes one fixed string to ShowNotification; for example, Trap
            // shows notification_unit_trap. Any other UnitNotificationType value falls through the
            // switch and shows nothing.
            switch (_notificationType)
            {
                case UnitNotificationType.Oppotunity:
                    unit.ShowNotification("notification_unit_oppotunity");
                    break;
                case UnitNotificationType.Trap:
                    unit.ShowNotification("notification_unit_trap");
                    break;
                case UnitNotificationType.NoPlaceForToken:
                    unit.ShowNotification("notification_no_place_for_token");
                    break;
            }
        }
        #endregion
    }
}
