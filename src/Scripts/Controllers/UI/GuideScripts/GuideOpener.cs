/*
 * Opens the guide book window and turns it to a book page matching where the player is: by main
 * menu screen when a main menu exists, a fixed page when in a room, otherwise no page. Pressing H
 * does the same unless the friends window is active.
 */
using Assets.Logic.LogicBushido.Core;
using UnityEngine;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    public class GuideOpener : MonoBehaviour
    {
        public void Open()
        {
            // The window is loaded before GuideBookController.Instance is used, and the page
            // choice is passed to Open as a callback.
            WindowManager.Instance.Load(WindowManager.WindowName.GuideBook, null);
            if (MainMenuController.I != null)
            {
                // Book page numbers as BookFiller.BookPage gives them, e.g. 20 for guide page 11.
                // Screens not listed open the book without choosing a page.
                switch (MainMenuController.I.CurrentScreen)
                {
                    case MainMenuController.MenuScreenE.Collection:
                        GuideBookController.Instance.Open(()=>{GuideBookController.Instance.OpenBookPage(14);});
                        break;
                    case MainMenuController.MenuScreenE.Main:
                        GuideBookController.Instance.Open(()=>{GuideBookController.Instance.OpenBookPage(20);});
                        break;
                    case MainMenuController.MenuScreenE.Shop:
                        GuideBookController.Instance.Open(()=>{GuideBookController.Instance.OpenBookPage(22);});
                        break;
                    default:
                        break;
                }
            }
            else if (GameState.Instance.CurrentRoom != null)
            {
                // Book page 24 is guide page 13 under BookFiller.BookPage, with one ignored page
                // before it: (13 - 1) * 2.
                GuideBookController.Instance.Open(()=>{GuideBookController.Instance.OpenBookPage(24);});
            }
            else
            {
                GuideBookController.Instance.Open(null);
            }

        }

        public void Update()
        {
            // GetKeyDown is true only on the frame H goes down, so holding the key opens the guide
            // once.
            if (Input.GetKeyDown(KeyCode.H) && !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.SteamFriends))
            {
                Open();
            }
        }
    }
}
