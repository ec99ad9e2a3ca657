/*
 * One row in the replay list. Fill stores the metadata and writes the battle line, date and
 * coloured player names. It also wires the select button and rebuilds a row of five on or off
 * stars. ShowRatingWindow passes both the metadata and this row to the rating window, which calls
 * Fill again after a vote to redraw the row.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class ReplayElementController : MonoBehaviour
    {
        public Text ReplayType;
        public Text ReplayTime;
        public Text RightName;
        public Button SelectButton;
        private string _replayId;
        public GameObject StarGrid;
        public GameObject Star;
        public GameObject StarOff;
        public GameObject Selected;
        private ReplayMetaData _replayMetaData;

        public void ShowRatingWindow()
        {
            WindowManager.Instance.Load(WindowManager.WindowName.ReplayRatingWindow);
            ReplayRaitingWindowController.Instance.Show(_replayMetaData,this);
        }

        public void Fill(ReplayMetaData replayData)
        {
            _replayMetaData = replayData;
            // Single battles show the campaign name and Level + 1, for example Level 0 is
            // displayed as 1. Other battle types show the type name and the stored Level
            // unchanged.
            if (replayData.BattleType == BattleType.Single)
            {
                ReplayType.text = string.Format("{0} {1} {2}", Helper.GetLocalizationString(Game.I.Campaigns.CampaignsList[replayData.CampaignId].CampaignName + "_name"), Helper.GetLocalizationString("loc_level_lowercase"), replayData.Level + 1);
            }
            else
            {
                ReplayType.text = string.Format("{0} {1} {2}", Helper.GetLocalizationString(replayData.BattleType.ToString()), Helper.GetLocalizationString("loc_level_lowercase"), replayData.Level);
            }

            ReplayTime.text = replayData.ReplayDate.ToShortDateString();
            // Rich text: the left name in blue, VS in black, the right name in red.
            RightName.text = string.Format("<color=#205ba5>{0}</color> <color=black>VS</color> <color=#8a0000>{1}</color>", replayData.LeftName, replayData.RightName);
            _replayId = replayData.ReplayId;
            SelectButton.onClick.RemoveAllListeners();
            // The handler captures this row's replayData; nothing in this class turns Selected off
            // again.
            SelectButton.onClick.AddListener(() =>
            {
                ReplayWindowController.Instance.Select(replayData);
                Selected.SetActive(true);
            });

            // Clearing first keeps repeated Fill calls, such as the one after a vote, from piling
            // up extra stars.
            Helper.DeleteAllChild(StarGrid);
            // Always creates five children. For example Raiting 3 gives three Star and two
            // StarOff, 0 or less gives five off, and 5 or more gives five on.
            for (int i = 0; i < 5; i++)
            {

                if (i < replayData.Raiting)
                {
                    var star = Instantiate(Star);
                    star.transform.SetParent(StarGrid.transform);
                    // SetParent keeps the world transform, so the local scale is reset to 1 to
                    // match the grid.
                    star.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    var starOff = Instantiate(StarOff);
                    starOff.transform.SetParent(StarGrid.transform);
                    starOff.transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }
    }
}
