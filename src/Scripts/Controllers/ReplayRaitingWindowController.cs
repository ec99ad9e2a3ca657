/*
 * Window where the player rates a replay. Awake loads the two star sprites and registers the
 * instance. Show fills the description and player names, keeps the metadata and the calling row,
 * and draws the current stars. SetRaiting changes the kept metadata and redraws the stars. The
 * confirm button sends the vote, redraws the calling row, replaces the matching entry in the
 * stored ReplayMetaList and closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GameReplay;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;
using BattleType = Assets.Logic.LogicBushido.Data.BattleType;

namespace Assets.Scripts.Controllers
{
    public class ReplayRaitingWindowController : BaseWindowController
    {
        public Text Description;
        public Text VSText;
        /// <summary>
        /// Indexed 0 to 4 by SetCurrentStars, so it needs at least five images.
        /// </summary>
        public List<Image> StarsImages;
        private Sprite _emptyStarSprite;
        private Sprite _fullStarSprite;
        private ReplayMetaData _metaData;
        public static ReplayRaitingWindowController Instance;
        public Button ConfirmButton;
        private ReplayElementController _replayElementController;

        void Awake()
        {
            try
            {
                _emptyStarSprite = BushidoAssetManager.Instance.GetSprite("replay_rating_off");
                _fullStarSprite = BushidoAssetManager.Instance.GetSprite("replay_rating_on");
                     Instance = this;

            }
            catch (System.Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }

        public void Show(ReplayMetaData metaData, ReplayElementController ctrl)
        {
            try
            {
                Show();
                // Same description rule as ReplayElementController: single battles add 1 to Level,
                // other types show it unchanged.
                if (metaData.BattleType == BattleType.Single)
                {
                    Description.text = string.Format("{0} {1} {2}", Helper.GetLocalizationString(Game.I.Campaigns.CampaignsList[metaData.CampaignId].CampaignName + "_name"), Helper.GetLocalizationString("loc_level_lowercase"), metaData.Level + 1);
                }
                else
                {
                    Description.text = string.Format("{0} {1} {2}", Helper.GetLocalizationString(metaData.BattleType.ToString()), Helper.GetLocalizationString("loc_level_lowercase"), metaData.Level);
                }
                VSText.text = string.Format("<color=#205ba5>{0}</color> <color=black>VS</color> <color=#8a0000>{1}</color>", metaData.LeftName, metaData.RightName);
                _replayElementController = ctrl;
                _metaData = metaData;
                SetCurrentStars(metaData.Raiting);
                ConfirmButton.onClick.RemoveAllListeners();
                ConfirmButton.onClick.AddListener(() =>
                {
                    // The rating is cast straight to VoteData.Values, so rating 4 sends the member
                    // whose underlying value is 4.
                    GameState.Instance.Emiter.VoteOn(_metaData.ReplayId, VoteData.ResourceType.Replay, (VoteData.Values)_metaData.Raiting);
                    // The row is refilled from the updated metadata, so its stars show the new
                    // rating.
                    if (_replayElementController != null)
                    {
                        _replayElementController.Fill(_metaData);
                    }
                    // The stored list is updated only if it already holds an entry with this id;
                    // otherwise nothing is saved.
                    var getterVal = Service.Instance.DataBase.GetField<List<ReplayMetaData>>(
                       "ReplayMetaList", false);
                    if (getterVal != null)
                    {
                        var retVal =
                            getterVal.FirstOrDefault(x => x.ReplayId != null && x.ReplayId.Equals(_metaData.ReplayId));
                        if (retVal != null)
                        {
                            // The old entry is removed and the updated one appended, so it moves
                            // to the end, for example [A, B, C] becomes [A, C, B].
                            getterVal.RemoveAll(x => x.ReplayId.Equals(_metaData.ReplayId));
                            getterVal.Add(_metaData);

                            Service.Instance.DataBase.SaveField<List<ReplayMetaData>>("ReplayMetaList", getterVal, false);
                        }
                    }
                    Hide();
                });
            }
            catch (System.Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }

        /// <summary>
        /// Needs Show to have run first so that _metaData is set. It also marks the replay as
        /// voted, and the vote is sent only when the confirm button is clicked.
        /// </summary>
        public void SetRaiting(int raiting)
        {
            _metaData.Raiting = raiting;
            SetCurrentStars(raiting);
            _metaData.Voted = true;
        }

        /// <summary>
        /// Image i gets the full sprite while i &lt; raiting, for example rating 2 fills images 0
        /// and 1 and empties images 2 to 4.
        /// </summary>
        private void SetCurrentStars(int raiting)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i < raiting)
                {
                    StarsImages[i].sprite = _fullStarSprite;
                }
                else
                {
                    StarsImages[i].sprite = _emptyStarSprite;
                }
            }
        }
    }
}
