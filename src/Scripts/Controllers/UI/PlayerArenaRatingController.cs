/*
 * Fills one arena rating row with a player's name and a localized win count, plus a place icon for
 * the top three places.
 */
using Assets.Logic.LogicBushido.Data.GetterData;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class PlayerArenaRatingController : MonoBehaviour
    {
        public Text UserName;
        public Text WinCount;
        public Image Icon;
        public Sprite FirstPlace;
        public Sprite SecondPlace;
        public Sprite ThirdPlace;


        public void Init(PlayerArenaRating arenaPlayer , int place)
        {
            switch (place)
            {
                case 1:
                    Icon.sprite = FirstPlace;
                    break;
                case 2:
                    Icon.sprite = SecondPlace;
                    break;
                case 3:
                    Icon.sprite = ThirdPlace;
                    break;
                default:
                    // Places outside 1–3 keep the icon but make it fully transparent, so the row
                    // layout does not shift.
                    Icon.color = new Color(0, 0, 0, 0);
                    break;
            }

            UserName.text = arenaPlayer.UserName;
            // The localized string serves as a format pattern, with the win count as its first
            // argument.
            WinCount.text = string.Format(Helper.GetLocalizationString("arena_rating_win_count"), arenaPlayer.WinCount);
        }
    }
}
