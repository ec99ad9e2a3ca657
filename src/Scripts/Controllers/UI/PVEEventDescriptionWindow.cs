/*
 * A window that stores itself as the static instance and starts hidden. Show fills in the
 * campaign's title image, a localized description and the localized campaign name in quotes, then
 * opens through the base window.
 */
using Assets.Logic.LogicBushido.Core;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class PVEEventDescriptionWindow : BaseWindowController
    {
        public Text TutorialDescription;
        public Text CampaignName;
        public Image MainImage;


        public static PVEEventDescriptionWindow Instance
        {
            get;
            private set;
        }

        private void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);
            }
            catch (System.Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void Show(Assets.Logic.LogicBushido.Data.CampaignData.Campaign campaign) {
            try
            {
                // The sprite name zero-pads the id to two digits, so campaign 3 loads
                // camp03_title.
                MainImage.sprite = BushidoAssetManager.Instance.GetSprite(string.Format("camp{0:00}_title", campaign.CampaignId));

                TutorialDescription.text = Helper.GetLocalizationString("PVE_event_description");
                // The name key is the campaign name plus _name, and the result is shown inside
                // double quotes.
                CampaignName.text = string.Format("\"{0}\"", Helper.GetLocalizationString(campaign.CampaignName + "_name"));
                base.Show();
            }
            catch (System.Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }
    }
}
