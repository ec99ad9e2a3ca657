/*
 * Lists achievements three per page, reusing three card instances, and shows a completed counter.
 * Awake builds the cards and wires the close buttons. Show refreshes the cards for _currentPage
 * before base.Show, and NextPage/PrevPage move within 0.._maxPage and refill. Cards follow the
 * order of the configured achievement keys, while the counter and the page limit come from the
 * Achievement enum.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;

using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class AchievementWindowController : BaseWindowController
    {
        public static AchievementWindowController Instance;
        public GameObject AchievementPrefab;
        public Transform Grid;
        public Button CloseButton;
        public Button CloseButton2;
        public Text DailyRewardCount;
        public Text CompletetAchievements;

        private int _currentPage = 0;
        /// <summary>
        /// Last page index from the enum size: 10 values give ceil(10/3) = 4 pages, so the last
        /// index is 3.
        /// </summary>
        private int _maxPage = (int) Math.Ceiling((double) (Enum.GetValues(typeof (Achievement)).Length/3f)) - 1;

        private AchievementCardController[] _cachCards = new AchievementCardController[3];

        void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);
                CloseButton.onClick.AddListener(() =>
                    {
                        // Only the first close button plays the apply sound.
                        PlayApplyAudio();
                        this.Hide();
                    });
                CloseButton2.onClick.AddListener(() =>
                    {
                        this.Hide();
                    });
                InstantiateCachObjects();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        private void InstantiateCachObjects()
        {
            // Clears any children already in the grid before adding the three cards.
            Helper.DeleteAllChild(Grid.gameObject);
            for (int i = 0; i < 3; i++)
            {
                _cachCards[i]= GameObject.Instantiate(AchievementPrefab).GetComponent<AchievementCardController>();
                _cachCards[i].transform.SetParent(Grid);
                _cachCards[i].transform.localScale = new Vector3(1, 1);
            }
        }

        private int GetAchievedCount()
        {
            int i = 0;
            // Counts completed achievements over every enum value, whatever page is shown.
            foreach (var achievement in Enum.GetValues(typeof(Achievement)))
            {
                if (GameState.Instance.Achievement.IsAchievementComplete((Achievement)achievement))
                    i++;
            }
            return i;
        }

        public override void Show()
        {
            try
            {
                // Filled first so the window opens with current data.
                Fill();
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }
        private void Fill()
        {
            var achievementProgress = Game.I.Config.Achievements.Keys.ToList();
            for (int i = 0; i < 3; i++)
            {
                // Page 2 reads keys 6, 7 and 8. Slots past the end, or with keys not in the enum,
                // are hidden.
                int index = _currentPage*3 + i;
                if (index < achievementProgress.Count && Enum.IsDefined(typeof(Achievement), achievementProgress[index]))
                {
                    _cachCards[i].gameObject.SetActive(true);
                    _cachCards[i].Init((Achievement) achievementProgress[index]);
                }
                else
                {
                    _cachCards[i].gameObject.SetActive(false);
                }
            }


            CompletetAchievements.text = string.Format("{0} : {1}/{2}",
                Helper.GetLocalizationString("ach_counter"), GetAchievedCount(), Enum.GetValues(typeof(Achievement)).Length);
        }

        public void NextPage()
        {
            if (_currentPage < _maxPage)
            {
                _currentPage++;
                Fill();
            }
        }
        public void PrevPage()
        {
            if (_currentPage > 0)
            {
                _currentPage--;
                Fill();
            }
            
        }
    }
}
