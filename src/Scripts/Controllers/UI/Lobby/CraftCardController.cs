/*
 * Shows one craftable card in the lobby. Assigning CardId looks up the player's card code.
 * Assigning CardCode creates the card view once, fits its scale to this object's rect, sets the
 * craft cost and wires a click that opens the card in CraftCardTableControll. Scaling waits one
 * frame in a coroutine; if the object is inactive when the code arrives, it is put off until
 * OnEnable through _needSetSize.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class CraftCardController : MonoBehaviour
    {
        public GameObject CardViewPrefab;
        public Transform ViewRoot;
        public GameObject ControllRoot;
        public Text CostText;
        public Image Shadow;
        public bool ShowToolTip = true;
        /// <summary>
        /// True while a scale fit is pending; SetSize clears it only after running on a non-null
        /// view.
        /// </summary>
        bool _needSetSize;
        bool _maxAdded;
        bool _maxCurrent;

        string _cardId;
        public string CardId
        {
            get { return _cardId; }
            set
            {
                _cardId = value;
                // An id missing from PlayerCards leaves CardCode unchanged, so no view is built or
                // updated for it.
                if (Game.I.Me.Army.PlayerCards.ContainsKey(_cardId))
                {
                    CardCode = Game.I.Me.Army.PlayerCards[_cardId];
                }
            }
        }

        CardViewController _viewController;
        GameObject _cardView;

        string _cardCode;
        public string CardCode
        {
            get { return _cardCode; }
            set
            {
                _cardCode = value;
                _needSetSize = true;
                // The view is instantiated only when no controller exists yet; later codes reuse
                // it and just call Init again.
                if (_viewController == null)
                {
                    _cardView = Instantiate(CardViewPrefab);
                    _cardView.transform.SetParent(ViewRoot, false);
                    _viewController = _cardView.GetComponent<CardViewController>();
                }
                // Unity cannot start a coroutine on an inactive object, so the fit is put off
                // until OnEnable.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(SetSize(_cardView));
                }
                else
                {
                    _needSetSize = true;
                }
                SetClick();
                // The price is read from CardCraftPrice by the configured quality of the card, not
                // by the card code itself.
                CostText.text = Game.I.Config.CardCraftPrice[Game.I.Config.Cards[_cardCode].Quality].ToString();
                _viewController.Init(_cardCode);
            }
        }

        private void SetClick()
        {
            ClickButton.onClick.RemoveAllListeners();
            ClickButton.onClick.AddListener(() => CraftCardTableControll.Instance.ShowCard(_cardCode));
        }

        void OnEnable()
        {
            if (_needSetSize)
            {
                StartCoroutine(SetSize(_cardView));
            }
        }

        IEnumerator SetSize(GameObject cardView)
        {
            // Waits one frame, so the sizes read below are those after the next frame's layout.
            yield return null;
            if (cardView != null)
            {
                var originalSize = cardView.GetComponent<RectTransform>().sizeDelta;
                var currentSize = gameObject.GetComponent<RectTransform>().sizeDelta;

                // Scales the view so its original size fills this object's rect. For example, a
                // 200x300 view in a 100x150 slot gets scale 0.5 by 0.5.
                cardView.transform.localScale = new Vector3(currentSize.x / originalSize.x, currentSize.y / originalSize.y, 1f);
                _needSetSize = false;
            }
        }

        void OnDisable()
        {
            CardToolTipController.I.Hide();
        }

        public void HideControlls()
        {
            ControllRoot.SetActive(false);
        }

        [SerializeField] Button _clickButton;
        /// <summary>
        /// Adds a Button on first use when none was assigned in the inspector, so SetClick always
        /// has a target.
        /// </summary>
        Button ClickButton
        {
            get
            {
                if (_clickButton == null)
                {
                    _clickButton = gameObject.AddComponent<Button>();
                }
                return _clickButton;
            }
        }

        void Awake()
        {
            // If this object carries its own CardViewController, CardCode never instantiates a
            // separate view and _cardView stays null, so SetSize does no scaling.
            _viewController = gameObject.GetComponent<CardViewController>();
            if (_cardId != null)
            {
                // Unlike the CardId setter, this lookup has no ContainsKey check.
                _cardCode = Game.I.Me.Army.PlayerCards[_cardId];
                _viewController.Init(_cardCode);
            }

        }

        [SerializeField] bool _enable = false;
        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                // Needs _viewController, which is set either by Awake or by the first CardCode
                // assignment.
                _viewController.Enable.SetActive(_enable);
            }
        }


        public static LobbyCardController CurrentCard;
        public bool InSlot = false;
    }

}
