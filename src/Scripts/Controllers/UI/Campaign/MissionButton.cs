/*
 * Passes a click to the campaign controller, which moves the unit to the stored mission number
 * only if CanPlayMission allows it.
 */
using UnityEngine;
using Assets.Scripts.Controllers.UI.Campaign;

namespace Assets.Scripts.Controllers.UI.Campaign
{
    public class MissionButton : MonoBehaviour
    {
        /// <summary>
        /// Holds -1 until Init runs, so an earlier click passes -1 to CanPlayMission.
        /// </summary>
        private int _missionNum = -1;
        public void Init(int missionNum)
        {
            _missionNum = missionNum;
        }
        public void OnClick()
        {
            if (CampaignController.I.CanPlayMission(_missionNum))
            {
                CampaignController.I.MoveUnitToMission(_missionNum);
            }
        }
    }
}
