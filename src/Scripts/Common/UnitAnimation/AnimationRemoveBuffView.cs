/*
 * Deletes one buff display, given as BuffViewData, from the unit with the given unique id through
 * the game's view updater, and reports complete at once.
 */
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class AnimationRemoveBuffView : IAnimation
    {
        string _unitqId;
        BuffViewData _bvd;
        public AnimationRemoveBuffView(string UniqId, BuffViewData bvd)
        {
            _unitqId = UniqId;
            _bvd = bvd;
        }
        #region IAnimation implementation
        public void Play(AnimationViewController controller)
        {
            GameState.Instance.ViewUpdater.DeleteBuff(_unitqId, _bvd);
        }
        public bool IsComplete()
        {
            return true;
        }
        #endregion
    }
}
