/*
 * Animates a player's flag on the end-battle window for both arena and regular fights. Init
 * chooses win or defeat art and starts the animator. With arena data it queues an arena win or
 * defeat badge; without it, it loads the player's kamon from the current room. OnFinishAnimation
 * reveals the queued badge and opens EndBattleWindowController's window, but only for a flag
 * created with needShowMainWindow.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class EndBattleFlagController : MonoBehaviour
    {
        public RectTransform KamonRoot;
        public GameObject KamonPrefab;
        public Image Flag;
        public Image FlagTop;
        public GameObject ArenaWin;
        public GameObject ArenaDefeat;
        public Text ArenaWinCount;
        public GameObject Swords;

        [Header("Sprite Region")]
        public Sprite DefFlag;
        public Sprite DefFlagTop;
        public Sprite WinFlag;
        public Sprite WinFlagTop;

        private GameObject _goToShow;

        private KamonController _kamonController;
        private bool _needShowMainWindow;

        public KamonController KamonController
        {
            get
            {
                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
                }
                return _kamonController;
            }
        }

        public void Init(string playerId, bool winner, bool needShowMainWindow = false, ArenaFinishBattleData arena = null)
        {
            if (GameState.Instance.CurrentRoom == null)
                return;

            ArenaDefeat.SetActive(false);
            ArenaWin.SetActive(false);
            // Only a flag created with this set to true goes on to the main window afterwards.
            _needShowMainWindow = needShowMainWindow;
            Swords.SetActive(winner);

            // With arena data the kamon is not initialised; the badge takes its place, and a win
            // also shows the arena win count.
            if (arena != null)
            {
                if (winner)
                {
                    _goToShow = ArenaWin;
                    ArenaWinCount.text = arena.Data.WinCount.ToString();
                }
                else
                {
                    _goToShow = ArenaDefeat;
                }
            }
            else
            {
                _goToShow = null;
                // The kamon comes from the current room's player data, looked up by playerId.
                KamonController.Init(GameState.Instance.CurrentRoom.GetPlayerDatas[playerId].Kamon);
            }

            Flag.sprite = !winner ? DefFlag : WinFlag;
            FlagTop.sprite = !winner ? DefFlagTop : WinFlagTop;
            FlagTop.GetComponent<RectTransform>().sizeDelta = !winner ? DefFlagTop.rect.size : WinFlagTop.rect.size;

            gameObject.GetComponent<Animator>().SetBool("show", true);
        }

        public void OnFinishAnimation()
        {
            // Both the flag option and a live window instance are required before anything is
            // shown.
            if (!_needShowMainWindow || EndBattleWindowController.Instance == null)
                return;
            if(_goToShow != null)
                _goToShow.SetActive(true);
            EndBattleWindowController.Instance.ShowWindow();
        }
    }
}
