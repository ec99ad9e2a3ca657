/*
 * Controls a page-flipping guide book window, kept in a static Instance and hidden as soon as it
 * wakes. Closing it hides the window and shows the flip buttons again. OpenBookPage flips forward
 * or back to a target page and does nothing if that page is already open. Exceptions during setup
 * or opening are logged, not thrown.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class GuideBookController : BaseWindowController
    {
        public static GuideBookController Instance = null;

        public Button CloseButton;

        public Button FlipNext;
        public Button FlipPrev;

        public AutoFlip Flipper;

        private void Awake()
        {
            try
            {
                Instance = this;
                gameObject.SetActive(false);

                CloseButton.onClick.AddListener(() =>
                {
                    Hide();
                    ShowButtons(true);
                });
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void ShowButtons(bool show)
        {
            FlipNext.gameObject.SetActive(show);
            FlipPrev.gameObject.SetActive(show);
        }

        public void Open(Action action = null)
        {
            try
            {
                Show(action);
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        /// <summary>
        /// Example: on page 2, asking for page 5 flips right to 5, while asking for page 1 flips
        /// left.
        /// </summary>
        public void OpenBookPage(int i)
        {
            var currentPage = Flipper.GetCurrentPage();

            if (currentPage == i)
            {
                return;
            }

            if (currentPage < i)
            {
                Flipper.FlipRightPageToPage(i);
            }
            else
            {
                Flipper.FlipLeftPageToPage(i);
            }
        }

    }
}
