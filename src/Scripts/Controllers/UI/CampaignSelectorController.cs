/*
 * Displays the selected campaign's localized title and description. The keys are formed by
 * appending "_name" and "_description" to its CampaignName. Start records the static Instance and
 * fills the texts once, and FillTexts is public so it can be run again.
 */
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CampaignSelectorController : MonoBehaviour
    {
        public Text Title;
        public Text Description;
        public static CampaignSelectorController Instance = null;

        void Start()
        {
            Instance = this;
            FillTexts();
        }

        public void FillTexts()
        {
            CampaignData.Campaign camp = CampaignController.I.SelectedCampaign;
            Title.text = Helper.GetLocalizationString(camp.CampaignName + "_name");
            Description.text = Helper.GetLocalizationString(camp.CampaignName + "_description");
        }
    }
}
