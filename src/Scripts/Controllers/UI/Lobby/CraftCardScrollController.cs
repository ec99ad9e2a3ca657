/*
 * Builds a lobby grid of every non-unit card from the game config, paged into holder objects and
 * scrolled by a PageScroller. InitCardsList rebuilds everything from scratch, while UpdateList
 * re-sorts and reuses the existing card controllers, adding or removing pages as needed. SelectTab
 * sets the sort key and direction that SortCardList reads. Show, Hide, Enable, Disable and the
 * enable callbacks forward to the CraftCardTableControll singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using MenuController = Assets.Scripts.Controllers.UI.MenuController;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	public class CraftCardScrollController: LobbyAnimatedController
	{
		[Header("CraftCardScrollController")]
		public GameObject CardPrefab;

		public Transform GridRoot;
		public Image CardsSlot;
		private string _currentCardCode = string.Empty;
		private int _currentTab = (int) Tabs.FreeFour;

		private Dictionary<string, GameObject> _cardsGrid = new Dictionary<string, GameObject>();
		
		/// <summary>
		/// Maps each card code to a list of ids for that card; InitCardsList creates an empty list
		/// for every listed code.
		/// </summary>
		private Dictionary<string, List<string>> _cardPack = new Dictionary<string, List<string>>();

		private List<string> _cardsList;
		private Dictionary<string, CraftCardController> _cardsControllers = new Dictionary<string, CraftCardController>();

		private int _moralOnTab = (int) Tabs.FreeFour;

		/// <summary>
		/// Page index to grid page object; page n holds cards n*STEP up to (n+1)*STEP-1.
		/// </summary>
		private Dictionary<int, GameObject> _holders = new Dictionary<int, GameObject>();
		/// <summary>
		/// Cards per page.
		/// </summary>
		private int STEP = 12;
		public GameObject CardGridPrefab;
		public List<Toggle> Toogles;
		private bool _desc = false;
		private GameAudioSourceController _openBoosterAudio;
		private bool _cardSlotActive;
	

		/// <summary>
		/// Picks the last id in the card's list that LobbyController.I.SelectedCards does not
		/// already contain. It returns null for an unknown code or when every id is selected.
		/// </summary>
		public string GetCardIdInPack(string cardCode)
		{
			if (!_cardPack.ContainsKey(cardCode)||_cardPack.Values.Count == 0) return null;
			
			return _cardPack[cardCode].LastOrDefault(x => !LobbyController.I.SelectedCards.Contains(x)); ;
		}

		/// <summary>
		/// Assigned in Awake, so it refers to whichever instance woke most recently.
		/// </summary>
		public static CraftCardScrollController I { get; private set; }
		
		void Awake()
		{
			I = this;
			_openBoosterAudio = gameObject.AddComponent<GameAudioSourceController>().Init("busters",AudioType.EffectOnce);
			ShowButtonControlls = false;
			WithBlur = true;
			base.Awake();
		}

		// Use this for initialization
		void Start ()
		{
			InitCardsList();
		}
        
		public override void Show()
		{
			base.Show();
			// In silent init mode only the base panel is shown and the craft table stays hidden.
			if (MenuController.I.SilentModeInit)
				return;
			CraftCardTableControll.Instance.Show();
		}

		public void Enable()
		{
			CraftCardTableControll.Instance.Enable();
			// Enable and Disable pass opposite directions (1 and -1) to the same move helper.
			Helper.MoveYOnSize(AnimatedControl, 1, 0f, 0f,null);
		}

		public void Disable()
		{
			Helper.MoveYOnSize(AnimatedControl, -1, 0f, 0f,null);
			CraftCardTableControll.Instance.Disable();
		}


		void OnEnable()
		{
			CraftCardTableControll.Instance.OnEnableCraft();
			_isActive = true;
		}

		void OnDisable()
		{
			CraftCardTableControll.Instance.OnDisableCraft();
			_isActive = false;
		}

		public override void Hide()
		{
			base.Hide();
			
			// The table is hidden even in silent init mode, because this call comes before the
			// check.
			CraftCardTableControll.Instance.Hide(null);
			if (MenuController.I.SilentModeInit)
				return;
		}

		/// <summary>
		/// While the slot is inactive its image stops catching pointer input; with no CardsSlot
		/// only the flag is stored.
		/// </summary>
		public bool CardSlotActive{
			get{ return _cardSlotActive;}
			set{ 
				_cardSlotActive = value; 
				if (CardsSlot != null)
					CardsSlot.raycastTarget = value;	
			}
		}


		/// <summary>
		/// Clears the packs and controllers, destroys the old pages, then creates one controller
		/// per sorted code.
		/// </summary>
		public void InitCardsList()
		{
			_cardPack.Clear();
			_cardsControllers.Clear();
			SortCardList();
			_holders.Values.ToList().ForEach(x => Destroy(x));
			_holders.Clear();
			
			int i = 0;
			foreach (var cardCode in  _cardsList)
			{
				GameObject holder;
				// The condition is true at i = 0, 12, 24, so 30 cards yield pages holding 12, 12
				// and 6 cards.
				if (_holders.Count == i/STEP)
				{
					holder = Instantiate(CardGridPrefab);
					_holders.Add(i / STEP, holder);
				}
				_cardPack.Add(cardCode, new List<string>());
				CraftCardController cardController = CreateCard();
				// The newest page is the last value, so each card lands on the page just opened
				// for its index.
				cardController.gameObject.transform.SetParent(_holders.Values.Last().transform, false);
				cardController.CardCode = cardCode;
				cardController.ShowToolTip = false;
				_cardsControllers.Add(cardCode, cardController);
				i++;
			}
			GridRoot.GetComponent<PageScroller>().Init(_holders.Values.ToList());
		}
		
		private CraftCardController CreateCard()
		{
			var card = Instantiate(CardPrefab);
			return card.GetComponent<CraftCardController>();
		}

		/// <summary>
		/// The All tab sorts by localized name, OneTwo by cost then name, and FreeFour by quality
		/// then cost. The card key is always the last tie-break. Descending reverses only the
		/// primary key, and any other tab leaves _cardsList unchanged.
		/// </summary>
		public void SortCardList()
		{
			if (_desc)
			{
				switch (_currentTab)
				{
					case (int) Tabs.All:
						_cardsList =
							Game.I.Config.Cards.Where(x => !x.Value.IsUnitCard).OrderByDescending(x => Helper.GetLocalizationString(x.Value.GetNameCode())).ThenBy(x => x.Value.CostToPlay).ThenBy(x => x.Key).Select(x => x.Key).ToList();
						break;
					case (int) Tabs.OneTwo:
						_cardsList =
							Game.I.Config.Cards.Where(x => !x.Value.IsUnitCard).OrderByDescending(x => x.Value.CostToPlay).ThenBy(x => Helper.GetLocalizationString(x.Value.GetNameCode())).ThenBy(x => x.Key).Select(x => x.Key).ToList();
						break;
					case (int) Tabs.FreeFour:
						_cardsList =
							Game.I.Config.Cards.Where(x => !x.Value.IsUnitCard).OrderByDescending(x => x.Value.Quality).ThenBy(x => x.Value.CostToPlay).ThenBy(x => x.Key).Select(x => x.Key).ToList();
						break;
				}
			}
			else
			{
				switch (_currentTab)
				{
					case (int) Tabs.All:
						_cardsList =
							Game.I.Config.Cards.Where(x => !x.Value.IsUnitCard).OrderBy(x => Helper.GetLocalizationString(x.Value.GetNameCode())).ThenBy(x => x.Value.CostToPlay).ThenBy(x => x.Key).Select(x => x.Key).ToList();
						break;
					case (int) Tabs.OneTwo:
						_cardsList =
							Game.I.Config.Cards.Where(x => !x.Value.IsUnitCard).OrderBy(x => x.Value.CostToPlay).ThenBy(x => Helper.GetLocalizationString(x.Value.GetNameCode())).ThenBy(x => x.Key).Select(x => x.Key).ToList();
						break;
					case (int) Tabs.FreeFour:
						_cardsList =
							Game.I.Config.Cards.Where(x => !x.Value.IsUnitCard).OrderBy(x => x.Value.Quality).ThenBy(x => x.Value.CostToPlay).ThenBy(x => x.Key).Select(x => x.Key).ToList();
						break;
				}
			}
		}

		public void UpdateList()
		{
			SortCardList();
			foreach (var cardPair  in _cardsControllers)
			{
				// Every card is first moved off its page, so destroying surplus pages later cannot
				// destroy the cards with them.
				cardPair.Value.transform.SetParent(transform,false);
				cardPair.Value.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			int i = 0;
			foreach (var cardCode in  _cardsList)
			{
				GameObject holder;
				if (!_holders.ContainsKey(i/STEP))
				{
					holder = Instantiate(CardGridPrefab);
					holder.transform.SetParent(GridRoot.transform, false);
					_holders.Add(i / STEP, holder);
					GridRoot.GetComponent<PageScroller>().AddPage(holder);
				}
				// A sorted code with no controller gets a new one.
				if (!_cardsControllers.ContainsKey(cardCode))
				{
					var cardController = CreateCard();
					cardController.gameObject.transform.SetParent(_holders.Values.Last().transform, false);
					cardController.CardCode = cardCode;
					cardController.ShowToolTip = false;
					_cardsControllers.Add(cardCode, cardController);
				}
                var card = _cardsControllers[cardCode].gameObject;
                // For example, index 25 goes to page 25/12 = 2.
                card.transform.SetParent(_holders[i / STEP].transform, false);
                card.transform.localScale = new Vector3(1f, 1f, 1f);
                i++;
			}
			// The number of pages needed is (Count-1)/STEP+1: 20 cards need 2 pages, and an empty
			// list still keeps 1, because -1/12 truncates to 0.
			if (_holders.Count > ((_cardsList.Count - 1) / STEP) + 1)
			{
				for (var index = ((_cardsList.Count - 1) / STEP) + 1; index < _holders.Count; index++)
				{
					Destroy(_holders[index]);
					_holders.Remove(index);
					GridRoot.GetComponent<PageScroller>().RemovePage(index);
				}
			

			}
			GridRoot.GetComponent<PageScroller>().SuperRefresh();
		}

		/// <summary>
		/// The values double as indexes into Toogles and as the sort mode; SortCardList handles
		/// only the first three.
		/// </summary>
		public enum Tabs
		{
			All = 0,
			OneTwo = 1,
			FreeFour = 2,
			FiveSix = 3,
			SevenEight= 4
		}



		/// <summary>
		/// Picking the current tab again flips the sort direction, and picking a different tab
		/// resets it to ascending. The Desc and Asc children on the toggle show the direction. A
		/// toggle that is off has both arrows hidden.
		/// </summary>
		public void SelectTab(int tab)
		{
			var selectedTogle = Toogles.ElementAtOrDefault(tab);
			if (selectedTogle!=null && selectedTogle.isOn)
			{
				if (tab == _currentTab)
				{
					_desc = !_desc;	
				}
				else
				{
					_desc = false;
				}
				Helper.GetChildByName(selectedTogle.gameObject, "Desc").SetActive(_desc);
				Helper.GetChildByName(selectedTogle.gameObject, "Asc").SetActive(!_desc);
				
				_currentTab = tab;
				UpdateList();
			}
			else
			{
				Helper.GetChildByName(selectedTogle.gameObject, "Desc").SetActive(false);
				Helper.GetChildByName(selectedTogle.gameObject, "Asc").SetActive(false);	
			}
		}
	}
	
}
