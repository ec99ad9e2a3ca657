/*
 * Campaign selection panel in the lobby. Each time it is enabled, it focuses the campaign map,
 * slides in, rebinds the close and save buttons, and rebuilds campaign cards from
 * Game.I.Campaigns.CampaignsList into page holders that PageScroller pages through. Both save
 * buttons play the apply sound, ask CampaignController to save and then hide the panel. Hiding
 * resets the camera, runs the animated hide and then re-initialises the campaign map.
 */
using Assets.Logic.LogicBushido;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.CampaignData;
using Assets.Scripts.Controllers.UI.Campaign;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	public class LobbyCampaignController : LobbyAnimatedController
	{
		public GameObject Holder;

		public GameObject CampaignCard;

		/// <summary>
		/// Assigned in Awake, so it refers to the most recently awakened instance.
		/// </summary>
		public static LobbyCampaignController Instance;

		private CampaignCardController _currentSelectCard;

		/// <summary>
		/// Cards per page holder; FillCampaigns divides the card index by this to choose a holder.
		/// </summary>
		private int CardOnPage = 4;

		private System.Collections.Generic.List<CampaignCardController> _controllers = new System.Collections.Generic.List<CampaignCardController>();
		private System.Collections.Generic.List<GameObject> cardHolders;

		public PageScroller ps;

		public UnityEngine.UI.Button CloseButton;

		public UnityEngine.UI.Button SaveButton;

		public UnityEngine.UI.Button SaveButtonBig;

		public override void Awake()
		{
			Instance = this;
			base.Awake();
		}

		public void UpdateCards()
		{
			// Calls each card's Update method directly instead of waiting for Unity's per-frame
			// call.
			foreach (CampaignCardController controller in _controllers)
			{
				controller.Update();
			}
		}

		/// <summary>
		/// Deselects the previous card, if any. _currentSelectCard is only set when some campaign
		/// matches the player's saved campaign id.
		/// </summary>
		public void SelectCard(CampaignCardController card)
		{
			if (_currentSelectCard != null)
			{
				_currentSelectCard.Select(false);
			}
			card.Select(true);
			_currentSelectCard = card;
		}

		private void OnEnable()
		{
			MainMenuController.I.FocusOnCampaignMap();
			Show();
			// OnEnable runs on every show, so existing listeners are removed first; otherwise each
			// reopen would add another handler and one click would save or hide several times.
			CloseButton.onClick.RemoveAllListeners();
			CloseButton.onClick.AddListener(delegate
			{
				Hide();
			});
			SaveButton.onClick.RemoveAllListeners();
			SaveButton.onClick.AddListener(delegate
			{
				// The apply sound is marked before Hide so the close sound is skipped.
				PlayApplyAudio();
				CampaignController.I.TryToSave();
				Hide();
			});
			SaveButtonBig.onClick.RemoveAllListeners();
			SaveButtonBig.onClick.AddListener(delegate
			{
				PlayApplyAudio();
				CampaignController.I.TryToSave();
				Hide();
			});
			FillCampaigns();
		}

		private void OnDisable()
		{
		}
		
		public override void Hide()
		{
			// InitCampaignMap runs right after base.Hide returns, before the hide tween finishes,
			// and also when base.Hide returns early because of the lock.
			MainMenuController.I.ResetCameraPosition();
			base.Hide();
			CampaignController.I.InitCampaignMap();
		}

		private void FillCampaigns()
		{
			_controllers.Clear();
			if (cardHolders == null)
			{
				cardHolders = new System.Collections.Generic.List<GameObject>();
			}
			cardHolders.Clear();
			int cardsCounter = 0;
			foreach (Assets.Logic.LogicBushido.Data.CampaignData.Campaign campaign in Game.I.Campaigns.CampaignsList)
			{
				GameObject cardHolder;
				// A holder is created when the holder count equals the page index: with 4 per
				// page, cards 0 to 3 share holder 0, and card 4 gives 4/4 = 1, which equals the
				// count of 1 and adds holder 1.
				if (cardHolders.Count == cardsCounter/CardOnPage)
				{
					cardHolder = Instantiate(Holder);
					cardHolders.Add(cardHolder);
				}

				GameObject card = Instantiate(CampaignCard);
				CampaignCardController campaignCard = card.GetComponent<CampaignCardController>();
				campaignCard.Init(campaign);
				// The card whose campaign id matches the player's saved id starts selected; if
				// several match, the last one is kept as _currentSelectCard.
				if (campaign.CampaignId == Game.I.Me.SelectedCampaignId)
				{
					campaignCard.Select(true);
					_currentSelectCard = campaignCard;
				}
				_controllers.Add(campaignCard);
				card.transform.SetParent(cardHolders[cardsCounter/CardOnPage].transform);
				// SetParent keeps the world transform by default, which can change local scale, so
				// it is reset to 1.
				card.transform.localScale = new Vector3(1f, 1f, 1f);
				cardsCounter++;
			}
			ps.Init(cardHolders);
		}
	}
}
