/*
 * Drives one campaign card in the lobby: Init binds a campaign, fills its localized texts and box
 * sprite, and wires the button to select the card and show the campaign. A card has three states:
 * not owned and buyable (CanBuy), not owned with a coin cost of -1 (Block), or owned, which shows
 * the share of missions passed. Update re-evaluates the two not-owned overlays every frame so they
 * follow purchases, while the progress text is set only in Init.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class CampaignCardController : MonoBehaviour {

        public Text Title;
        public Text Description;
        public Text CardPrizeCount;
        public Text UnitPrizeCount;
        public Text Progress;

        public Image CampaignImage;
        public Image Block;
        public Image CanBuy;
        
        public Image Selected;

        public Button ShowCampaign;

        private Assets.Logic.LogicBushido.Data.CampaignData.Campaign campaign;

        public void Init(Assets.Logic.LogicBushido.Data.CampaignData.Campaign campaign) { 
            this.campaign = campaign;
            Title.text = Helper.GetLocalizationString(this.campaign.CampaignName + "_name");
            Description.text = Helper.GetLocalizationString(this.campaign.CampaignName + "_description");
            // The sprite is matched by name, e.g. id 3 gives box_03; First throws if none matches.
            CampaignImage.sprite = CampaignController.I.BoxSprites.First(x => x.name.Equals(string.Format("box_{0:00}", this.campaign.CampaignId)));
            // Clearing listeners first keeps a repeated Init from stacking click handlers.
            ShowCampaign.onClick.RemoveAllListeners();
            ShowCampaign.onClick.AddListener(() =>
            {
                LobbyCampaignController.Instance.SelectCard(this);
                CampaignController.I.ShowAvailableCampaign(this.campaign);
            });
            // The campaign's booster entry is read at index CampaignId + 6, and a coin cost of -1
            // marks it as not buyable.
            if (Game.I.Me.Campaigns.All(x => x.CampaignId!=campaign.CampaignId)&& Game.I.Config.Boosters[campaign.CampaignId+6].Cost.Coins!=-1)
            {
                CanBuy.gameObject.SetActive(true);
            }
            else
            {
                if (Game.I.Me.Campaigns.All(x => x.CampaignId != campaign.CampaignId) && Game.I.Config.Boosters[campaign.CampaignId + 6].Cost.Coins == -1) 
                {
                    Block.gameObject.SetActive(true);
                }
                else
                {
                    // For example, 3 of 12 missions passed gives 25, shown as 25%; 1 of 3 gives
                    // 33.33, which the format rounds to 33%.
                    float progress = Game.I.Me.Campaigns.First(x => x.CampaignId == campaign.CampaignId).PassedMission.Count / (float)Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == campaign.CampaignId).Missions.Count*100;
                    Progress.text = string.Format("{0:00}%",progress);
                }
            }

        }

        /// <summary>
        /// Relies on Init having set the campaign beforehand.
        /// </summary>
        public void Update()
        {
            Block.gameObject.SetActive(Game.I.Me.Campaigns.All(x => x.CampaignId != campaign.CampaignId)&& Game.I.Config.Boosters[campaign.CampaignId + 6].Cost.Coins==-1);
            CanBuy.gameObject.SetActive(Game.I.Me.Campaigns.All(x => x.CampaignId != campaign.CampaignId) && Game.I.Config.Boosters[campaign.CampaignId + 6].Cost.Coins!=-1);
        }

        public void Select(bool select)
        {
            Selected.gameObject.SetActive(select);
        }
    }
}
