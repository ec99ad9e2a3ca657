/*
 * Card tile for the lobby deck builder, which can be clicked, dragged, hovered for a tooltip,
 * zoomed into an info view or sold. CardId holds a player card id that Game.I.Me.Army.PlayerCards
 * maps to a card code. Setting CardCode builds the card view once and scales it to the tile a
 * frame later. CheckState and CheckNotification test the same limits against
 * LobbyController.I.SelectedCards: the deck size cap, the per-code cap and the number of owned
 * copies. These tests decide whether the card may be dragged or added, and which notification to
 * show. Adding goes through LobbyController and a grid controller that supplies a concrete card id
 * for the code.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	public class LobbyCardController : DragController, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public GameObject CardViewPrefab;

		public Transform ViewRoot;

		public GameObject ControllRoot;

		public Text StateDescription;

		public Text CardCount;

		public Image Added;

		public Image CanNotAdd;

		public Image Shadow;

		/// <summary>
		/// Marks a view scaling that still has to run, for example because the object was inactive
		/// when the code was set; OnEnable picks it up.
		/// </summary>
		private bool _needSetSize;

		/// <summary>
		/// Set by CheckState when the deck is full, so OnBeginDrag can show the deck-count
		/// notification.
		/// </summary>
		private bool _maxAdded;

		/// <summary>
		/// Set by CheckState when the per-code limit or all owned copies are reached, so
		/// OnBeginDrag can show the per-pack notification.
		/// </summary>
		private bool _maxCurrent;

		private CardViewController _viewController;

		private GameObject _cardView;

		private string _cardId;

		private string _cardCode;

		public bool InSlot;

		/// <summary>
		/// The tile being dragged, set in OnBeginDrag and cleared in OnEndDrag; LobbyCardSlot reads
		/// its code on drop.
		/// </summary>
		public static LobbyCardController CurrentCard;

		public bool ShowToolTip = true;

		private Button _clickButton;

		public string CardId
		{
			get
			{
				return _cardId;
			}
			set
			{
				_cardId = value;
				// An id the player does not own leaves CardCode and the view unchanged.
				if (Game.I.Me.Army.PlayerCards.ContainsKey(_cardId))
				{
					CardCode = Game.I.Me.Army.PlayerCards[_cardId];
				}
			}
		}

		public string CardCode
		{
			get
			{
				return _cardCode;
			}
			set
			{
				_cardCode = value;
				_needSetSize = true;
				// Only non-unit cards show a count, which is the number of owned ids mapped to
				// this code: owning ids mapped to k, k and m shows x2 on a k card.
				if (!Game.I.Config.Cards[_cardCode].IsUnitCard)
				{
					CardCount.text = "x" + Game.I.Me.Army.PlayerCards.Count((KeyValuePair<string, string> x) => x.Value == _cardCode);
				}
				// The view is created only once; later code changes reuse it and only call Init
				// again.
				if (_viewController == null)
				{
					_cardView = Instantiate(CardViewPrefab);
					_cardView.transform.SetParent(ViewRoot, false);
					_viewController = _cardView.GetComponent<CardViewController>();
				}
				// Unity cannot start a coroutine on an inactive object, so scaling then waits for
				// OnEnable.
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(SetSize(_cardView));
				}
				else
				{
					_needSetSize = true;
				}
				_viewController.Init(_cardCode);
			}
		}

		private void OnEnable()
		{
			if (_needSetSize)
			{
				StartCoroutine(SetSize(_cardView));
			}
		}

		private IEnumerator SetSize(GameObject cardView)
		{
			// Waits one frame so both RectTransform sizes are laid out before they are read.
			yield return null;
			if (cardView != null)
			{
				Vector2 originalSize = cardView.GetComponent<RectTransform>().sizeDelta;
				Vector2 currentSize = gameObject.GetComponent<RectTransform>().sizeDelta;
				// The view is scaled per axis to the tile: a 200x300 view in a 100x150 tile gets
				// scale 0.5, 0.5.
				cardView.transform.localScale = new Vector3(currentSize.x / originalSize.x, currentSize.y / originalSize.y, 1f);
				_needSetSize = false;
			}
		}

		private void OnDisable()
		{
			CardToolTipController.I.Hide();
		}

		public void HideControlls()
		{
			ControllRoot.SetActive(false);
		}

		public void CheckState()
		{
			
			// Every indicator and flag is reset first, so each call recomputes the state from
			// scratch.
			Added.gameObject.SetActive(false);
			CanNotAdd.gameObject.SetActive(false);
			StateDescription.gameObject.SetActive(false);
			EnableDrag = true;
			_maxAdded = false;
			_maxCurrent = false;

			// The per-code branch is only tested when the deck is not full. With
			// MaxUniqWarbandCards of 2, two selected copies of this code set _maxCurrent. So does
			// selecting the only owned copy, since selected equals owned.
			if (LobbyController.I.SelectedCards.Count >= LobbyController.I.MaxCardCount)
			{
				_maxAdded = true;
			}
			else if (LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) >= Game.I.Config.MaxUniqWarbandCards || LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) == Game.I.Me.Army.PlayerCards.Count((KeyValuePair<string, string> x) => x.Value == CardCode))
			{
				_maxCurrent = true;
			}

			if (LobbyController.I.SelectedCards.Any((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode))
			{
				Added.gameObject.SetActive(true);
				// Dragging stays possible only while the code is below its per-code cap, the deck
				// is below its cap and at least one owned copy is still unselected.
				EnableDrag = LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) < Game.I.Config.MaxUniqWarbandCards && LobbyController.I.SelectedCards.Count < LobbyController.I.MaxCardCount && LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) < Game.I.Me.Army.PlayerCards.Count((KeyValuePair<string, string> x) => x.Value == CardCode);
				// Two or more selected copies choose the two-card text, otherwise the one-card
				// text.
				StateDescription.text = Helper.GetLocalizationString((LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) >= 2) ? "lobby_card_two_card_added" : "lobby_card_one_card_added").ToUpper();
				StateDescription.gameObject.SetActive(true);
			}
			else if (LobbyController.I.SelectedCards.Count >= LobbyController.I.MaxCardCount)
			{
				StateDescription.text = Helper.GetLocalizationString("lobby_card_deck_is_full").ToUpper();
				StateDescription.gameObject.SetActive(true);
				EnableDrag = false;
				CanNotAdd.gameObject.SetActive(true);
			}
		}

		private Button ClickButton
		{
			get
			{
				if (_clickButton == null)
				{
					// The Button is added on first use, so tiles that never get a click listener
					// have none.
					_clickButton = gameObject.AddComponent<Button>();
				}
				return _clickButton;
			}
		}

		public void OnSellButtonClick()
		{
		    string playerCardId;

		    // An owned copy outside the selected warband is preferred; if there is none, the
		    // default pair gives an empty key and any owned copy of the code is used.
		    KeyValuePair<string, string> key = Game.I.Me.Army.PlayerCards.FirstOrDefault((KeyValuePair<string, string> x) => x.Value == CardCode && !LobbyController.I.SelectedWarband.Cards.Contains(x.Key));
		    playerCardId = key.Key;
            if (Helper.EmptyString(playerCardId))
			{
				playerCardId = Game.I.Me.Army.PlayerCards.FirstOrDefault((KeyValuePair<string, string> x) => x.Value == CardCode).Key;
			}
			if (!Helper.EmptyString(playerCardId))
			{
				// A sale that would leave fewer than MinCardsCount cards is refused: with a
				// minimum of 10 and 10 owned, 9 < 10 shows the notice.
				if (Game.I.Me.Army.PlayerCards.Count - 1 < Game.I.Config.MinCardsCount)
				{
					WindowController.I.Show(Helper.GetLocalizationString("notification_wnd_cant_sell_card_title"), Helper.GetLocalizationString("notification_wnd_cant_sell_card_msg"));
				}
				else
				{
					// The confirmation window is loaded before its Instance is used.
					WindowManager.Instance.Load(WindowManager.WindowName.SellConfirmation);
					SellConfirmationController.Instance.Show(GameItem.Type.CARD, playerCardId);
				}
			}
		}
		
		public void OnInfoButtonClick()
		{
			ShowInfoCard();
		}

		private void ShowInfoCard()
		{
			// The tile's screen position is taken first; the zoomed card starts there and returns
			// there on close.
			Vector2 fromPosition = RectTransformUtility.WorldToScreenPoint(BlurController.Instance.DecorCamera.GetComponent<Camera>(), gameObject.transform.position);
		    BlurController.Instance.EnableBlur(false);
			// Everything in this callback runs only once BlurController calls it after enabling
			// blur.
			BlurController.Instance.EnableBlur(true, delegate
			    {
			        // The click blocker catches raycasts while the big card is shown; the global
			        // click below turns it off again.
			        WindowController.I.WindowClickBlocker.GetComponent<Image>().raycastTarget = true;
			        Vector2 vector = CardViewPrefab.GetComponent<RectTransform>().sizeDelta;
			        Vector2 size = gameObject.GetComponent<RectTransform>().sizeDelta;
			        // fromScale makes the prefab-sized copy start at the tile's size, matching the
			        // view scaling in SetSize.
			        Vector3 fromScale = new Vector3(size.x/vector.x, size.y/vector.y);
			        GameObject card = Instantiate(CardViewPrefab);
			        CardViewController component = card.GetComponent<CardViewController>();
			        component.Init(CardCode);
			        card.transform.SetParent(WindowController.I.BigCardInfoRoot, false);
			        RectTransform rootCard = card.GetComponent<RectTransform>();
			        rootCard.anchorMin = new Vector2(0.5f, 0.5f);
			        rootCard.anchorMax = new Vector2(0.5f, 0.5f);
			        rootCard.sizeDelta = vector;
			        rootCard.transform.localScale = fromScale;
			        card.transform.position = fromPosition;
			        // On the next global click the card shrinks back to the tile over 0.4s. Then
			        // BigCardInfoRoot is cleared, blur is turned off and the cards page blur is
			        // restored if that page exists.
			        Helper.SetGlobalClick(delegate
			            {
			                WindowController.I.WindowClickBlocker.GetComponent<Image>().raycastTarget = false;
			                rootCard.DOKill();
			                rootCard.DOMove(fromPosition, 0.4f);
			                rootCard.DOScale(fromScale, 0.4f).OnComplete(delegate
			                    {
			                        Helper.DeleteAllChild(WindowController.I.BigCardInfoRoot.gameObject);
			                        BlurController.Instance.EnableBlur(false);
			                        if (LobbyCardsPageController.I != null)
			                        {
			                            LobbyCardsPageController.I.EnableBlur();
			                        }
			                    });
			            });
			        // Running tweens are killed before the card grows to 1.4 at the centre of its
			        // root over 0.6s.
			        rootCard.DOKill();
			        rootCard.DOLocalMove(Vector2.zero, 0.6f);
			        rootCard.DOScale(new Vector3(1.4f, 1.4f, 1f), 0.6f);
			    });
		}

		private void Awake()
		{
			// _cardId is normally still null here, so the view is usually initialised later
			// through the CardCode setter.
			_viewController = gameObject.GetComponent<CardViewController>();
			if (_cardId != null)
			{
				_cardCode = Game.I.Me.Army.PlayerCards[_cardId];
				_viewController.Init(_cardCode);
			}
			// Root is the Lobby object's transform, or null when no such object exists.
			Root = ((!(GameObject.Find("Lobby") != null)) ? null : GameObject.Find("Lobby").transform);
			SetCamera("CameraDecor");
		}

		private bool _enable;

		public bool Enable
		{
			get
			{
				return _enable;
			}
			set
			{
				_enable = value;
				// Needs _viewController to be set, which happens in Awake or the CardCode setter.
				_viewController.Enable.SetActive(_enable);
			}
		}

		private bool _canUse;

		public bool CanUse
		{
			get
			{
				return _canUse;
			}
			set
			{
				_canUse = value;
				if (_viewController.CanUse == null || _viewController.CantUse == null)
				{
					return;
				}
			}
		}

		private int _count;

		public int Count
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;
				// Replaces the count text that the CardCode setter writes for non-unit cards.
				CardCount.text = "x" + _count;
			}
		}

		public void SetAddToWarbandListener()
		{
			// Each of these three setters removes all listeners first, so only the last chosen
			// click behaviour is active.
			ClickButton.onClick.RemoveAllListeners();
			ClickButton.onClick.AddListener(delegate
			{
				AddToWarbandClickHolder();
			});
		}

		public void PageSetAddToWarbandListener()
		{
			ClickButton.onClick.RemoveAllListeners();
			ClickButton.onClick.AddListener(delegate
			{
				PageAddToWarbandClickHolder();
			});
		}

		public void SetDeleteFromWarbandListener()
		{
			ClickButton.onClick.RemoveAllListeners();
			ClickButton.onClick.AddListener(delegate
			{
				DeleteFromWarbandClickHolder();
			});
		}

		public void AddToWarbandClickHolder()
		{
			// A click that ends a drag is ignored, so dragging does not also add the card.
			if (Dragged)
			{
				return;
			}
			if (CheckNotification())
			{
				return;
			}
			// The grid controller returns a concrete owned id for the code; an empty result means
			// no copy is free and nothing changes.
			string cardIdInPack = PlatformSelector.Instance.GetCurrentLobbyCardController().GetCardIdInPack(_cardCode);
			if (Helper.EmptyString(cardIdInPack))
			{
				return;
			}
			LobbyController.I.AddCardToWarband(cardIdInPack);
			PlatformSelector.Instance.GetCurrentLobbyCardController().AddCardToGrid(cardIdInPack);
		}

		public void PageAddToWarbandClickHolder()
		{
			if (Dragged)
			{
				return;
			}
			if (CheckNotification())
			{
				return;
			}
			// Same flow as AddToWarbandClickHolder, but ids come from the cards page controller
			// instead of the platform grid controller.
			string cardIdInPack = LobbyCardsPageController.I.GetCardIdInPack(_cardCode);
			if (Helper.EmptyString(cardIdInPack))
			{
				return;
			}
			LobbyController.I.AddCardToWarband(cardIdInPack);
			LobbyCardsPageController.I.AddCardToGrid(cardIdInPack);
		}

		private bool CheckNotification()
		{
			// Returns true after showing a notification when the deck holds exactly MaxCardCount
			// cards or the code has hit its per-code or owned-copies limit; callers then do
			// nothing.
			if (LobbyController.I.SelectedCards.Count == LobbyController.I.MaxCardCount)
			{
				FastNotificationController.Instance.Show("notification_card_count", Input.mousePosition);
				return true;
			}
			if (LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) >= Game.I.Config.MaxUniqWarbandCards || LobbyController.I.SelectedCards.Count((string x) => Game.I.Me.Army.PlayerCards[x] == CardCode) == Game.I.Me.Army.PlayerCards.Count((KeyValuePair<string, string> x) => x.Value == CardCode))
			{
				FastNotificationController.Instance.Show("notification_card_count_in_pack", Input.mousePosition);
				return true;
			}
			return false;
		}

		public void DeleteFromWarbandClickHolder()
		{
			if (Dragged)
			{
				return;
			}
			LobbyController.I.DeleteCardFromWarband(_cardId);
		}

		public override void OnBeginDrag(PointerEventData eventData)
		{
			if (!EnableDrag)
			{
				// When dragging is blocked, the flags from CheckState choose the message; with
				// neither flag set, the drag is refused silently.
				if (_maxAdded)
				{
					FastNotificationController.Instance.Show("notification_card_count", Input.mousePosition);
				}
				else if (_maxCurrent)
				{
					FastNotificationController.Instance.Show("notification_card_count_in_pack", Input.mousePosition);
				}
				return;
			}
			// Shadow is active only while base.OnBeginDrag runs and is hidden again afterwards on
			// this tile.
			Shadow.gameObject.SetActive(true);
			base.OnBeginDrag(eventData);
			Shadow.gameObject.SetActive(false);
			// The dragged element's own controls are hidden while it is moved.
			DragElement.GetComponent<LobbyCardController>().HideControlls();
			if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
			{
				PlatformSelector.Instance.GetCurrentLobbyCardController().CardSlotActive = true;
			}
			// Leaving a slot clears InSlot, so an end of drag outside any slot removes the card
			// from the warband.
			if (InSlot)
			{
				InSlot = false;
			}
			CurrentCard = this;
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			if (PlatformSelector.Instance.GetCurrentLobbyCardController() != null)
			{
				PlatformSelector.Instance.GetCurrentLobbyCardController().CardSlotActive = false;
			}
			if (!EnableDrag)
			{
				base.OnEndDrag(eventData);
				return;
			}
			if (Helper.EmptyString(CardId) && Helper.EmptyString(CardCode))
			{
				return;
			}
			// A tile with a player id (a warband card) dropped outside a slot is removed from the
			// warband.
			if (!InSlot && !Helper.EmptyString(_cardId))
			{
				LobbyController.I.DeleteCardFromWarband(_cardId);
			}
			CurrentCard = null;
			base.OnEndDrag(eventData);
		}

		public void SetHalfActive(bool active)
		{
			CanvasGroup component = gameObject.GetComponent<CanvasGroup>();
			if (component == null)
			{
				return;
			}
			// Without a CanvasGroup nothing changes; otherwise inactive tiles are drawn at half
			// opacity.
			component.alpha = ((!active) ? 0.5f : 1f);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!ShowToolTip)
			{
				return;
			}
			ShowToolTip = true;
			// A new view is instantiated for every hover and passed to CardToolTipController.
			GameObject obj = Instantiate(CardViewPrefab);
			CardViewController cardViewController = obj.GetComponent<CardViewController>();
			cardViewController.Init(_cardCode);
			// The tooltip copy does not block raycasts, so it does not catch pointer events.
			cardViewController.CanvasGroup.blocksRaycasts = false;
			CardToolTipController.I.Show(base.transform, obj);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (!ShowToolTip)
			{
				return;
			}
			CardToolTipController.I.Hide();
		}
	}
}
