/*
 * Passes a buff view for a unit id to GameState's ViewUpdater when played, and completes at once
 * without waiting for any visual effect.
 */
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationAddBuffView : IAnimation
    {
        private string _unitqId;
        private BuffViewData _bvd;

        public AnimationAddBuffView(string UniqId, BuffViewData bvd)
        {
            _unitqId = UniqId;
            _bvd = bvd;
        }

        public void Play(AnimationViewController controller)
        {
            GameState.Instance.ViewUpdater.AddBuff(_unitqId, _bvd);
        }

        public bool IsComplete()
        {
            return true;
        }
    }
}
