/*
 * Moves a named custom animator to a hex by handing the move to
 * AnimationViewController.MoveCustomAnimatorToHex. The step reports complete at once and does not
 * wait for the move to finish.
 */
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationMoveCustomAnimator : IAnimation
    {
        string _name;
        Hex _hex;

        public AnimationMoveCustomAnimator(string name, Hex hex)
        {
            _name = name;
            _hex = hex;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            controller.MoveCustomAnimatorToHex(_name, _hex);
        }

        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
