/*
 * A notification window that starts hidden and is reached through the static Instance. Show fills
 * its three texts from localization, opens the window and records the ViewPassTutorial action the
 * first time only. StartTutorial hides the window and opens the tutorial campaign, but only when a
 * campaign controller exists and the player owns that campaign.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class TutorNotifWindowController : BaseWindowController
    {
        public static TutorNotifWindowController Instance { get; private set; }

        public Text TutorialDescription;
        public Text BetaDescription;
        public Text StartTutorButtonText;

        private void Awake()
        {
            try
            { 
                Instance = this;
                // Instance is set before the object is deactivated, so other code can still reach
                // the window while it is hidden.
                gameObject.SetActive(false);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public override void Show()
        {
            try
            {
                TutorialDescription.text = Helper.GetLocalizationString("pass_tutorial_notification_description");
                BetaDescription.text = Helper.GetLocalizationString("beta_notification_description");
                StartTutorButtonText.text = Helper.GetLocalizationString("notif_wnd_start_tutorial_button");
                base.Show();
                if (!AccountAction.PlayerIsDoneAction(AccountAction.Type.ViewPassTutorial))
                {
                    AccountAction.Do(AccountAction.Type.ViewPassTutorial);
                }
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void StartTutorial()
        {
            Hide();
            // Without a campaign controller or the tutorial campaign among the player's campaigns,
            // the window just closes.
            if (CampaignController.I == null || !Game.I.Me.Campaigns.Any(x => x.CampaignId == Game.I.Config.TutorialCampaignId))
                return;
            // The campaign id is stored in PlayerPrefs and on the player before the campaign
            // scroll, the map, the screen switch and the move to mission 0 run in that order.
            PlayerPrefs.SetInt("OpenedCampaignId", Game.I.Config.TutorialCampaignId);
            Game.I.Me.SelectedCampaignId = Game.I.Config.TutorialCampaignId;
            CampaignController.I.ShowCampaignScroll(Game.I.Config.TutorialCampaignId, false);
            CampaignController.I.InitCampaignMap();
            MainMenuController.I.SwitchScreen(MainMenuController.MenuScreenE.Main, true);
            CampaignController.I.MoveUnitToMission(0);
        }
    }
}
