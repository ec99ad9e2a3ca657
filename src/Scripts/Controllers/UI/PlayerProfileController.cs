/*
 * Shows the player's unit slot, warpoint and card counts, with markers for what the next level
 * rewards, and toggles the profile window when clicked. Awake records the root RectTransform's
 * starting y, so Show and Hide can slide the panel between that y and one panel height above it.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI.Lobby;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class PlayerProfileController : MonoBehaviour,IPointerClickHandler
    {

        public Text UnitSlots;
        public Text WarpointsCount;
        public Text CardsCount;
        public GameObject LvlUpSlots;
        public GameObject LvlUpWarpoints;
        public GameObject LvlUpCards;

        public LevelProgressController LevelProgressControll;

        RectTransform _root;
        float _currentYPos;

        bool _isStart;

        #region Instance

        public static PlayerProfileController I { get; private set; }

        void Awake()
        {
            I = this;
            _root = gameObject.GetComponent<RectTransform>();
            _currentYPos = _root.anchoredPosition.y;
        }

        void OnEnable()
        {
            // Contents are filled on the first enable only. Later enables keep the earlier values
            // until UpdateControll is called again.
            if(!_isStart)
            {
                UpdateControll();
                _isStart = true;
            }
        }

        #endregion

        public void UpdateControll()
        {
            LevelProgressControll.Init();
            // Next level's id, capped at the level count. Level 3 of 10 gives 4, and level 10
            // gives 10.
            var levelId = Game.I.Me.Level < Game.I.Config.Account.Levels.Count
                ? Game.I.Me.Level + 1
                : Game.I.Config.Account.Levels.Count;

            AccountLevelRewardData rewatd = Game.I.Config.Account.Levels[levelId].Reward;

            // Each marker is shown only when the reward of that kind is positive.
            LvlUpSlots.SetActive(rewatd.UnitSlots > 0);
            LvlUpWarpoints.SetActive(rewatd.Warpoints > 0);
            LvlUpCards.SetActive(rewatd.Cards > 0);

            UnitSlots.text = Game.I.Me.UnitSlots.ToString();
            WarpointsCount.text = Game.I.Me.Warpoints.ToString();
            CardsCount.text = Game.I.Me.CardsCount.ToString();
        }

        public void OnPointerClick( PointerEventData eventData )
        {
            // Clicking hides the profile window if it is open; otherwise it loads the window and
            // opens its Kamon content.
            if( WindowManager.Instance.WindowIsActive(WindowManager.WindowName.PlayerProfile) )
            {
                ProfileWindowController.I.Hide();
            }
            else
            {
                WindowManager.Instance.Load(WindowManager.WindowName.PlayerProfile , null);
                ProfileWindowController.I.SuperShow(ProfileWindowController.ContentType.Kamon);
            }
        }

        /// <summary>
        /// Starts true because the panel begins in place. It keeps Show and Hide from running twice
        /// in a row.
        /// </summary>
        bool _active = true;
        public void Show()
        {
            if (_active)
                return;

            _active = true;
            // Stops any running slide so the new one starts from the current position.
            _root.DOKill();
            _root.DOAnchorPos(new Vector2(_root.anchoredPosition.x, _currentYPos), 0.4f);
        }

        public void Hide()
        {
            if (!_active)
                return;

            _active = false;
            _root.DOKill();
            // Moves the panel up by its own height over 0.4 s.
            _root.DOAnchorPos(new Vector2(_root.anchoredPosition.x, _currentYPos + _root.sizeDelta.y), 0.4f);
        }
    }
}
