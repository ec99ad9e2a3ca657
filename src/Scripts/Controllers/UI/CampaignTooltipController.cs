/*
 * Fills a tooltip for one campaign. InitControll receives the campaign id as a boxed int, and Init
 * looks the campaign up, writing its localized name and description. For each restriction, Init
 * shows the matching condition row with a success or warning icon and colour. Init then starts a
 * coroutine that waits a frame, grows the tooltip root to fit, and shows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CampaignTooltipController : TooltipContentController
    {
        /// <summary>
        /// Campaign id 
        /// </summary>
        public int CampaignId;

        /// <summary>
        /// Campaign name
        /// </summary>
        public Text Name;

        /// <summary>
        /// Brief campaign description
        /// </summary>
        public Text Description;

        public RectTransform DescriptionRoot;

        public RectTransform ConditionRoot;

        /// <summary>
        /// Conditions done icons for color change
        /// </summary>
        public Sprite IconSuccess;

        /// <summary>
        /// Conditions unfinished icons for color change
        /// </summary>
        public Sprite IconWarning;

        public Color ColorSuccess;
        public Color ColorWarning;

        public UiCondition.ConditionView[] Conditions;

        public override void InitControll(Vector2 anchor, object Data = null)
        {
            base.InitControll(anchor);
            // Data must be a boxed int; anything else makes the cast throw.
            CampaignId = (int)Data;
            Init();
        }

        private IEnumerator SetHeight()
        {
            // Waits one frame so layout has updated the sizeDelta values of the description and
            // condition roots.
            yield return null;
            var conditionHeight = ConditionRoot.gameObject.activeSelf ? ConditionRoot.sizeDelta.y + 14f : 0f;

            // For example, a root height of 200 with a description height of 80 and conditions
            // height of 60 gives 200 + 80 + (60 + 14) - 30 = 324. When conditions are hidden,
            // their term is 0.
            Root.sizeDelta = new Vector2(Root.sizeDelta.x, Root.sizeDelta.y + DescriptionRoot.sizeDelta.y + conditionHeight - 30f);

            base.Show();
        }

        private void Init()
        {
            // An unknown id returns early, so SetHeight never runs and base.Show is not called
            // from here.
            if (!Game.I.Campaigns.CampaignsList.Any(x => x.CampaignId == CampaignId))
                return;

            CampaignData.Campaign camp = Game.I.Campaigns.CampaignsList.First(x => x.CampaignId == CampaignId);
            Name.text = Helper.GetLocalizationString(camp.CampaignName + "_name");
            Description.text = Helper.GetLocalizationString(camp.CampaignName + "_description");

            if (camp.Restrictions == null)
            {
                ConditionRoot.gameObject.SetActive(false);
            }
            else
            {
                ConditionRoot.gameObject.SetActive(true);

                foreach (var view in Conditions)
                {
                    // A row is shown only when a restriction with its type exists, using the first
                    // such restriction. Rows with no match are left in their current state.
                    if (camp.Restrictions.Any(x => x.Type == (int) view.Type))
                    {
                        view.gameObject.SetActive(true);
                        CampaignRestriction restriction = camp.Restrictions.First(x => x.Type == (int) view.Type);
                        var check = UiCondition.CheckCondition(view.Type, restriction.Data);
                        view.Icon.sprite = check ? IconSuccess : IconWarning;
                        view.Text.color = check ? ColorSuccess : ColorWarning;
                        view.Text.text = UiCondition.GetConditionLocalization(view.Type, restriction.Data);
                    }
                }
            }

            StartCoroutine(SetHeight());
        }
    }
}
