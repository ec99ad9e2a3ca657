/*
 * Shows a campaign mission cut scene and stays incomplete while the cut scene controller reports
 * itself active.
 */
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShowCutSceneAnimation : IAnimation
    {
        private MissionScene _scene;

        public ShowCutSceneAnimation(MissionScene scene)
        {
            _scene = scene;
        }
        public bool IsComplete()
        {
            return !CutSceneController.I.IsActive;
        }

        public void Play(AnimationViewController controller)
        {
            CutSceneController.I.Show(_scene);
        }
    }
}
