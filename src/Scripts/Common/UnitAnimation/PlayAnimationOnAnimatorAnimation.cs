/*
 * Plays a named state on a custom Animator looked up by id and completes when that state has run
 * through once.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class PlayAnimationOnAnimatorAnimation : IAnimation
    {
        private string animationName;
        private string _unit;
        private Animator unit;

        public PlayAnimationOnAnimatorAnimation(string unitId, string text)
        {
            _unit = unitId;
            animationName = text;
        }

        public void Play(AnimationViewController controller)
        {
            // The target comes from GetCustomAnimator, not GetUnitAnimator, so it is a plain Unity
            // Animator.
            unit = controller.GetCustomAnimator(_unit);
            unit.Play(animationName);
        }

        public bool IsComplete()
        {
            // Only base layer 0 is checked; states on other layers do not affect completion.
            AnimatorStateInfo stateInfo = unit.GetCurrentAnimatorStateInfo(0);
            // normalizedTime reaches 1 once the clip has played through a single time,
            // whatever its length in seconds.
            return stateInfo.normalizedTime >= 1f;
        }
    }
}
