/*
 * Lays out the player's owned paints as cards spread over scrollable pages and keeps one chosen
 * colour each for the head, body and legs of the selected warband. Awake reads the inventory and
 * the warband's current colours and publishes the instance; Start then builds the cards and
 * selects the starting tab so its colour is highlighted. Card clicks and tab changes both go
 * through UpdateState, which moves the single highlight to the given colour.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    class LobbyPaintsController : LobbyAnimatedController
    {
        public GameObject PaintCardPrefab;
        public GameObject Holder;

        /// <summary>
        /// SelectTab casts an int to these values, Head 0, Body 1, Legs 2; any other int changes
        /// SelectedTab but updates nothing.
        /// </summary>
        public enum Tabs { Head, Body, Legs };

        private List<GameObject> cardHolders;
        private List<string> _paints;

        /// <summary>
        /// Cards per page: card n lands on page n / 7, so 15 cards fill three holders of 7, 7 and
        /// 1.
        /// </summary>
        private int CardOnPage = 7;
        private Dictionary<string, GameObject> _paintsCard = new Dictionary<string, GameObject>();
        /// <summary>
        /// Colour of the highlighted card; empty matches no card.
        /// </summary>
        private string _selectedPaint = string.Empty;
        private string _selectedHeadColor = string.Empty;
        private string _selectedBodyColor = string.Empty;
        private string _selectedLegsColor = string.Empty;

        public Tabs SelectedTab = Tabs.Body;
        public PageScroller ps;

        private bool IsActive;

        public static LobbyPaintsController I { get; private set; }

        public override void Awake()
        {
            // Without a player yet, the paints are read again in InitPaintsCard.
            if (Game.I.Me != null)
            {
                _paints = Game.I.Me.Inventory.Paints;
                UpdateSelectedPaints();
            }

            I = this;

            base.Awake();
        }

        void Start()
        {
            InitPaintsCard();

            SelectTab((int)SelectedTab);
        }

        void OnEnable()
        {
            MainMenuController.I.FocusOnUnits();
            Show();
        }

        public void InitPaintsCard()
        {
            if (cardHolders == null)
                cardHolders = new List<GameObject>();

            // ps.Init destroys the pages of an earlier call, so a call again builds every card anew.
            cardHolders.Clear();
            _paintsCard.Clear();

            if (_paints == null && Game.I.Me != null)
                _paints = Game.I.Me.Inventory.Paints;

            int cardCount = 0;

            // Paints that already have a card are skipped, so duplicate colours get only one card.
            foreach (var color in _paints ?? new List<string>())
            {
                if (_paintsCard.ContainsKey(color))
                    continue;

                GameObject cardHolder;

                // A holder is created when the next card starts a page, at cards 0, 7, 14 and so
                // on.
                if (cardHolders.Count == cardCount / CardOnPage)
                {
                    cardHolder = Instantiate(Holder);
                    cardHolders.Add(cardHolder); 
                }

                var paintCard = Instantiate(PaintCardPrefab);
                paintCard.GetComponent<LobbyPaint>().Init(color);

                _paintsCard.Add(color, paintCard);

                paintCard.transform.SetParent(cardHolders[cardCount / CardOnPage].transform);
                // Resets the scale after reparenting so the card keeps its prefab size.
                paintCard.transform.localScale = new Vector3(1, 1, 1);

                cardCount++;
            }

            ps.Init(cardHolders);
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            // Undoes the camera focus set in OnEnable.
            MainMenuController.I.ResetCameraPosition();
        }

        public void UpdatePaintCards()
        {
            UpdateSelectedPaints();
            SelectTab((int)SelectedTab);
        }

        public void UpdateSelectedPaints()
        {
            // Needs LobbyController.I and its selected warband to exist, including when called
            // from Awake.
            _selectedHeadColor = LobbyController.I.SelectedWarband.BasePaints.ArmorHead;
            _selectedBodyColor = LobbyController.I.SelectedWarband.BasePaints.ArmorBody;
            _selectedLegsColor = LobbyController.I.SelectedWarband.BasePaints.ArmorLegs;
        }

        public void UpdateState(Tabs tab, string colorName)
        {
            switch(tab)
            {
                case Tabs.Body:
                    _selectedBodyColor = colorName;
                    break;
                case Tabs.Head:
                    _selectedHeadColor = colorName;
                    break;
                case Tabs.Legs:
                    _selectedLegsColor = colorName;
                    break;
            }

            // Unhighlights the previous card before highlighting the new one; a colour with no
            // card leaves nothing highlighted.
            if (_paintsCard.ContainsKey(_selectedPaint))
                _paintsCard[_selectedPaint].GetComponent<LobbyPaint>().Enable = false;

            _selectedPaint = colorName;

            if (_paintsCard.ContainsKey(_selectedPaint))
                _paintsCard[_selectedPaint].GetComponent<LobbyPaint>().Enable = true;
        }

        public void SelectTab(int tab)
        {
            SelectedTab = (Tabs)tab;

            // Reapplies the tab's stored colour through UpdateState, moving the highlight to it.
            switch (SelectedTab)
            {
                case Tabs.Body:
                    UpdateState(SelectedTab, _selectedBodyColor);
                    break;
                case Tabs.Head:
                    UpdateState(SelectedTab, _selectedHeadColor);
                    break;
                case Tabs.Legs:
                    UpdateState(SelectedTab, _selectedLegsColor);
                    break;
            }
        }
    }
}
