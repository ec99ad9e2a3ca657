/*
 * Animates the flag shown on the campaign end-battle window. Init picks win or defeat art, shows
 * the kamon and swords only for a win, queues the defeat badge for a loss and starts the animator.
 * OnFinishAnimation then reveals the queued object and hands off to
 * EndBattleCampaignController.ShowWindow.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class EndBattleFlagCampaign : MonoBehaviour
    {
        public Image Flag;
        public Image FlagTop;
        public GameObject ArenaDefeat;
        public GameObject KamonPrefab;
        public RectTransform KamonRoot;

        public GameObject Swords;

        [Header("Sprite Region")]
        public Sprite DefFlag;
        public Sprite DefFlagTop;
        public Sprite WinFlag;
        public Sprite WinFlagTop;

        private GameObject _goToShow;

        private KamonController _kamonController;

        public KamonController KamonController
        {
            get
            {
                // Created under KamonRoot on first access and reused afterwards.
                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
                }
                return _kamonController;
            }
        }

        public void Init(bool winner)
        {
            if (GameState.Instance.CurrentRoom == null)
                return;

            ArenaDefeat.SetActive(false);
            Swords.SetActive(winner);
            _goToShow = null;

            if (winner == false)
            {
                _goToShow = ArenaDefeat;
                KamonRoot.gameObject.SetActive(false);
            }
            else
            {
                KamonRoot.gameObject.SetActive(true);
            }

            Flag.sprite = !winner ? DefFlag : WinFlag;
            FlagTop.sprite = !winner ? DefFlagTop : WinFlagTop;
            // The top image is resized to the chosen sprite's own rect, since the two top sprites
            // may differ in size.
            FlagTop.GetComponent<RectTransform>().sizeDelta = !winner ? DefFlagTop.rect.size : WinFlagTop.rect.size;

            // The local player's kamon is set in both cases, even when its root is hidden for a
            // loss.
            KamonController.Init(Game.I.Me.Kamon);

            gameObject.GetComponent<Animator>().SetBool("show", true);
        }

        public void OnFinishAnimation()
        {
            // Without the campaign window, nothing is revealed.
            if (EndBattleCampaignController.Instance == null)
                return;
            if (_goToShow != null)
                _goToShow.SetActive(true);
            EndBattleCampaignController.Instance.ShowWindow();
        }
    }
}
