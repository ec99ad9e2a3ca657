/*
 * Lists the player's daily quests in pages and shows the day's coin-reward progress. Show rebuilds
 * the reward text and calls FillQuests. FillQuests clears the grid, sets the page arrows and adds
 * a card for each quest on _currentPage. NextShow and PrevPage move the page within bounds and
 * refill. Only quests whose Current is non-null are counted or shown, newest Date first.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Game = Assets.Logic.LogicBushido.Data.Game;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    internal class DailyQuestWindowController : BaseWindowController
    {
        public GameObject AvailableQuestPrefab;
        public GameObject EmptyQuestPrefab;
        public Transform Grid;
        public static DailyQuestWindowController Instance;
        public Button CloseButton;
        public Button CloseButton2;
        public Text DailyRewardCount;
        public GameObject NextPageGO;
        public GameObject PrevPageGO;
        public int QuestOnPage = 3;

        private int _currentPage;

        private void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);

                CloseButton.onClick.AddListener(() =>
                {
                    // Only this close button plays the apply sound before hiding.
                    PlayApplyAudio();
                    Hide();
                });

                CloseButton2.onClick.AddListener(() =>
                {
                    Hide();
                });
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public override void Show()
        {
            try
            {
                Helper.DeleteAllChild(Grid.gameObject);
                // Rewards earned are the streak divided by WinStreakCount in integer division,
                // capped at MaxCoinsRewarCountOnDay; a streak of 7, a step of 3 and a cap of 5
                // give 2. A zero step throws and is logged by the catch.
                int winCount = Game.I.Me.WinCountStreak / Game.I.Config.WinStreakCount <=
                    Game.I.Config.MaxCoinsRewarCountOnDay ? Game.I.Me.WinCountStreak / Game.I.Config.WinStreakCount : Game.I.Config.MaxCoinsRewarCountOnDay;
                DailyRewardCount.text =
                    string.Format(Helper.GetLocalizationString("daily_coins_win_reward"),
                        (Game.I.ServerTime.Day == Game.I.Me.LastBattleTime.Day ? winCount : 0) +"/"+ Game.I.Config.MaxCoinsRewarCountOnDay );
                FillQuests();
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        private void FillQuests()
        {
            Helper.DeleteAllChild(Grid);
            PrevPageGO.SetActive(_currentPage != 0);
            // The last page index is (count - 1) / QuestOnPage: 7 quests at 3 per page give 2, and
            // 0 quests give (-1)/3 = 0 in C#.
            NextPageGO.SetActive(_currentPage != (Game.I.Me.Quests.Count(x => x.Current != null) - 1) / QuestOnPage);
            var allQuests =
                Game.I.Me.Quests.Where(x => x.Current != null).OrderByDescending(x => x.Current.Date).ToList();
            // Page 2 covers indices 6 to 8, clipped to the list length, so with 7 quests it shows
            // one card.
            for (int i = _currentPage * QuestOnPage; i < allQuests.Count && i < _currentPage * QuestOnPage + QuestOnPage; i++)
            {
                GameObject go = Instantiate(AvailableQuestPrefab);
                go.GetComponent<QuestCardController>().Init(allQuests[i].Current);
                go.transform.SetParent(Grid, false);
            }
        }

        public void NextShow()
        {
            if (_currentPage >= (Game.I.Me.Quests.Count(x => x.Current!= null) - 1) / QuestOnPage)
            {
                return;
            }
            _currentPage++;
            FillQuests();
        }

        public void PrevPage()
        {
            if (_currentPage <= 0)
            {
               return;
            }
            _currentPage--;
            FillQuests();
        }
    }
}
