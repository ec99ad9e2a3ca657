/*
 * Fills a campaign's booster panel with the name, description, coin cost and box sprite, using
 * localization and the game config. Awake stores the latest instance in the static Instance.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class BoosterCampaignController : MonoBehaviour
    {
        public Text Name;
        public Text Description;
        public Text Cost;
        public RaycastMouseColision Colision;
        public Image Box;

        public static BoosterCampaignController Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void Init(Assets.Logic.LogicBushido.Data.CampaignData.Campaign campaign)
        {
            Name.text = Helper.GetLocalizationString(campaign.CampaignName + "_name");
            // Boosters for campaigns sit 6 above the campaign id. For example, campaign 2 uses
            // booster 8, the key "shop_booster08_name2" and the sprite "box_02".
            var boosterNum = campaign.CampaignId + 6;
            Description.text = Helper.GetLocalizationString(string.Format("shop_booster{0:00}_name2",
                boosterNum));
            // A cost of -1 coins clears the text and hides the sibling Icon; any other value is
            // shown as a number.
            if (Game.I.Config.Boosters[boosterNum].Cost.Coins == -1)
            {
                Cost.text = string.Empty;
                Helper.GetChildByName(Cost.transform.parent.gameObject, "Icon").SetActive(false);
            }
            else
            {
                Cost.text = Game.I.Config.Boosters[boosterNum].Cost.Coins.ToString();
            }
            Box.sprite = CampaignController.I.BoxSprites.First(x => x.name.Equals(string.Format("box_{0:00}", campaign.CampaignId)));
        }
    }
}
