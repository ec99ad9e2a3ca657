/*
 * Runs a singleton window that records itself in Instance and hides during Awake. Each time the
 * window is shown, it fills its text with the localized campaign outro string.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    internal class CampaignOnDevController : BaseWindowController
    {
        public Text TutorialDescription;
        public static CampaignOnDevController Instance { get; private set; }

        private void Awake()
        {
            try
            {

                Instance = this;
                gameObject.SetActive(false);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public override void Show()
        {
            // The text is assigned before base.Show, so it is already in place when the base show
            // logic runs.
            TutorialDescription.text = Helper.GetLocalizationString("campaign_outro_txt");
            base.Show();
        }
    }
}
