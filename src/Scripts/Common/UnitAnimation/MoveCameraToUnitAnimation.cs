/*
 * Either centres the camera on a unit or zooms the UI camera out. Both are started and left
 * running, because IsComplete is always true.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;
using DG.Tweening;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class MoveCameraToUnitAnimation : IAnimation
    {
        private string _unitId;
        private bool _zoomIn;

        public MoveCameraToUnitAnimation(string unit, bool zoomIn)
        {
            _unitId = unit;
            _zoomIn = zoomIn;
        }

        public void Play(AnimationViewController controller)
        {
            // Both flags are false for ids containing "Dummy" (case-sensitive), e.g. "Dummy_2";
            // any other id passes true, true.
            if (_zoomIn)
                controller.MoveCameraToUnit(_unitId, !_unitId.Contains("Dummy"), !_unitId.Contains("Dummy"));
            else
                controller.UiCam.DOOrthoSize(MapViewController.I.MaxZoom, 1);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
