/*
 * Snaps a unit's view onto a given hex with no tween and finishes at once.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using DG.Tweening;

namespace Assets.Scripts.Common.UnitAnimation
{
    class AnimationChangeUnitHex : IAnimation
    {
        private string _unitId; //обрабатываемый юнит
        private Hex _hex;
        
        public AnimationChangeUnitHex(string unitId, Hex hex)
        {
            _unitId = unitId;
            _hex = hex;
        }

        public bool IsComplete()
        {
            return true;
        }

        public void Play(AnimationViewController controller)
        {
            var unitView = controller.GetUnitAnimator(_unitId);

            if (unitView == null)
            {
                return;
            }

            // Kills DOTween tweens still running on the transform first, so an earlier move cannot
            // drag the view off the hex afterwards.
            unitView.transform.DOKill();

            unitView.MoveImmediately(_hex);
        }
    }
}
