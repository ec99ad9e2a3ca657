/*
 * Keeps a lobby arena button in step with the local player's arena state: with no arena it shows a
 * coins icon, and with one it shows the win count and lights one lose marker per loss. FixedUpdate
 * polls Game.I.Me on every physics tick, and the cached fields let it call ShowCoins and
 * SetArenaCount only when something differs. The public methods are click handlers that open a
 * message window or the arena purchase window, start a game search, or warn about unmet
 * conditions.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class ArenaButtonUpdater : MonoBehaviour
    {
        public Text Counter;
        public GameObject CoinsIcon;
        public List<GameObject> LoseObjects;
        public ListUiConditions Conditions;
        public GameObject ToughnessRoot;

        /// <summary>
        /// Starting at -1 makes the first comparison with the arena's counts differ, so the first
        /// tick with an arena runs SetArenaCount unless a count is itself -1.
        /// </summary>
        int _currentCount = -1;
        int _currentLoseCount = -1;
        /// <summary>
        /// Starts true, so the first tick for a player without an arena leaves the icon in its
        /// scene state, and a player with one triggers ShowCoins(false).
        /// </summary>
        bool _coinsShow = true;

        /// <summary>
        /// Polls the player's arena each physics tick and only touches the UI when the
        /// coins/counter mode, the win count or the lose count changes.
        /// </summary>
        void FixedUpdate()
        {
            // Without a player there is nothing to show, so the UI is left as it is.
            if (Game.I.Me == null)
                return;
            if (Game.I.Me.Arena == null && !_coinsShow)
            {
                ShowCoins(true);
            }
            if (Game.I.Me.Arena != null)
            {
                if (_coinsShow)
                {
                    ShowCoins(false);
                }
                // Counter and lose markers are refreshed when the win count or the lose count
                // changes.
                if (_currentCount != Game.I.Me.Arena.WinCount || _currentLoseCount != Game.I.Me.Arena.LoseCount)
                {
                    SetArenaCount(Game.I.Me.Arena.WinCount);
                }
            }
        }

        public void NotHasArenaUnit()
        {
            WindowController.I.Show(Helper.GetLocalizationString("not_enough_legend_title"), Helper.GetLocalizationString("not_enough_legend_desc"), null);
        }

        public void NotHasArena()
        {
            WindowManager.Instance.Load(WindowManager.WindowName.ArenaBuy, null);
            ArenaBuyWindow.Instance.Show();
        }

        public void SearchGame()
        {
            MainMenuController.I.OnPlayClick(2);
        }

        public void TutorialWarning()
        {
            var result = string.Empty;
            foreach (var condition in Conditions.Conditions)
            {
                if (!UiCondition.CheckCondition(condition.Type, null))
                {
                    // Each failed condition adds its localized text and a newline, so the inserted
                    // list is empty when every condition passes.
                    result += UiCondition.GetConditionLocalization(condition.Type, null) + "\n";
                }
            }

            WindowController.I.Show(Helper.GetLocalizationString("event_condition_warning_title"), string.Format(Helper.GetLocalizationString("event_condition_warning_description"), result), null);
        }
        
        void SetArenaCount(int winCount)
        {
            ToughnessRoot.SetActive(true);
            Counter.text = winCount.ToString();
            _currentCount = winCount;
            // The lose count is cached here as well, so a loss alone also triggers a refresh on a
            // later tick.
            _currentLoseCount = Game.I.Me.Arena.LoseCount;
            for (var i = 0; i < LoseObjects.Count; i++)
            {
                // With LoseCount 2 and three markers, markers 0 and 1 are shown and marker 2 is
                // hidden; more losses than markers shows them all.
                LoseObjects[i].SetActive(i < Game.I.Me.Arena.LoseCount);
            }
        }

        void ShowCoins(bool show)
        {
            CoinsIcon.SetActive(show);
            Counter.gameObject.SetActive(!show);
            _coinsShow = show;
        }
    }
}
