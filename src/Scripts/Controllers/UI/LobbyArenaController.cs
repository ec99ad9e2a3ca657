/*
 * Controls the arena window. Awake publishes the static Instance, creates three skull markers and
 * sets the fixed localized labels. Show turns on the button group, the UI camera blur and the
 * block screen, then Fill shows losses and wins, or redirects to the arena purchase window or a
 * warning when no arena run exists. Hide undoes those visual changes, and the two Open methods
 * switch the lobby's selected warband type before closing the window.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Assets.Scripts.Controllers.UI
{
    public class LobbyArenaController : BaseWindowController
    {
        public static LobbyArenaController Instance;
        public Text Header;
        public Text Loses;
        public Text Description;
        public Text BattleCount;
        public Text BattleCountTop;

        public GameObject SkullPrefab;

        public GameObject ArenaBlockScreen;
        public GameObject SkullGrid;
        public CanvasGroup Buttons;

        /// <summary>
        /// Holds the three skull markers created in Awake. Its length matches the three-step loops
        /// in InstantiateSkulls and Fill.
        /// </summary>
        private readonly GameObject[] _skullsCaches = new GameObject[3]; 

        private void Awake()
        {
            try
            {
                // Exceptions during setup are logged rather than rethrown, so a failure here
                // leaves Instance or the skulls partly set up.
                Instance = this;
                InstantiateSkulls();
                InitConstStrings();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public override void Show()
        {
            try
            {
                Buttons.alpha = 1f;
                Buttons.blocksRaycasts = true;
                GameObject.Find("CameraUI").GetComponent<BlurOptimized>().enabled = true;
                // The blur is enabled before PrintScreen renders the UI camera, so the captured
                // frame is taken with the blur component on.
                PrintScreen.Instance.RenderOne(GameObject.Find("CameraUI").GetComponent<Camera>());
                ArenaBlockScreen.SetActive(true);
                // Fill runs before base.Show and may open the purchase window or a warning dialog
                // instead of filling the counters.
                Fill();

                base.Show();
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void Fill()
        {
            if (Game.I.Me.Arena != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Skull i shows its cross when more than i battles were lost. For example,
                    // LoseCount 2 crosses skulls 0 and 1 and leaves skull 2 plain.
                    Helper.GetChildByName(_skullsCaches[i], "Cross").SetActive(Game.I.Me.Arena.LoseCount > i);
                }
                BattleCount.text = Game.I.Me.Arena.WinCount.ToString();
                BattleCountTop.text = Game.I.Me.Arena.WinCount.ToString();
            }
            else if (ArenaData.HaveLegendUnitToArena())
            {
                WindowManager.Instance.Load(WindowManager.WindowName.ArenaBuy, null);
                ArenaBuyWindow.Instance.Show();
            }
            else
            {
                // Hide is passed as the dialog's callback, so the arena window closes through the
                // warning.
                WindowController.I.Show(Helper.GetLocalizationString("not_enough_legend_title"), Helper.GetLocalizationString("not_enough_legend_desc"), Hide);
            }
        }

        public override void Hide()
        {
            Buttons.alpha = 0f;
            Buttons.blocksRaycasts = false;
            GameObject.Find("CameraUI").GetComponent<Camera>().enabled = true;
            GameObject.Find("CameraUI").GetComponent<BlurOptimized>().enabled = false;
            ArenaBlockScreen.SetActive(false);
            base.Hide();
        }

        public void OpenWarbands()
        {
            // Arena warbands require at least one Legend-quality unit. Without one, a warning is
            // shown and nothing else changes.
            if (!Game.I.Me.Army.PlayerUnits.Any(x => x.Value.Quality == Quality.Legend))
            {
                WindowController.I.Show(Helper.GetLocalizationString("not_enough_legend_title"),
                    Helper.GetLocalizationString("not_enough_legend_desc"));
                return;
            }
            Lobby.LobbyController.I.SelectedWarbandType = WarbandData.WarbandType.Arena;
            WarbandController.I.Hide();
            Hide();

			// The current platform's unit list is rebuilt only when a list controller exists, so
			// that it reflects the newly selected warband type.
			if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
			{
				PlatformSelector.Instance.GetCurrentUnitListController().ReInitUnits();
			}
		}

        public void OpenPVEWarbands()
        {
          Lobby.LobbyController.I.SelectedWarbandType = WarbandData.WarbandType.Campaign;
          WarbandController.I.Hide();
          Hide();

          if (PlatformSelector.Instance.GetCurrentUnitListController() != null)
          {
            PlatformSelector.Instance.GetCurrentUnitListController().ReInitUnits();
          }
        }

        private void InitConstStrings()
        {
            Loses.text = string.Format("{0}:", Helper.GetLocalizationString("loc_arena_loses"));
            Description.text = string.Format("{0}", Helper.GetLocalizationString("loc_arena_description"));
        }

        private void InstantiateSkulls()
        {
            for (int i = 0; i < 3; i++)
            {
                var skull = Instantiate(SkullPrefab);
                skull.transform.SetParent(SkullGrid.transform);
                // SetParent keeps world scale by default, so the local scale is reset to 1 to make
                // each skull follow the grid's own scale.
                skull.transform.localScale = new Vector3(1f,1f,1f);
                _skullsCaches[i] = skull;
            }
        }
    }
}
