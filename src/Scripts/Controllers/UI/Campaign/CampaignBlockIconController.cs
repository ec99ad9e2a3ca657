/*
 * Shows Icon only while the player has no campaign entry with this CampaignId. It registers with
 * CampaignController so later info updates reach it.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.UIInterfaces;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Campaign {


    public class CampaignBlockIconController : MonoBehaviour, IUpdateInfo
    {

        public int CampaignId;
         

        public GameObject Icon;

        void Awake() {
            CampaignController.I.AddUpdateElements(this);
            UpdateInfo();
        }

        public void UpdateInfo()
        {
            if(Icon != null)
            {
                // All returns true on an empty campaign list, so a player with no campaigns sees
                // the icon.
                Icon.SetActive(Game.I.Me.Campaigns.All(x => x.CampaignId != this.CampaignId));
            }
        }
    }
}
