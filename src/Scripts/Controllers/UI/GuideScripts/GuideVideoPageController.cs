/*
 * Sets up one guide page's title, description and picture from keys built from the zero-padded
 * page number, e.g. guide06_img01 for page 6.
 */
using System.ComponentModel;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.GuideScripts
{
    class GuideVideoPageController : MonoBehaviour
    {
        public Text Title;

        public Text Description;

        public Image Image;

        public void Init(int pageNumber, Book thisBook)
        {
            Title.text = Helper.GetLocalizationString(string.Format("guide{0:00}_title01", pageNumber));
            Description.text = Helper.GetLocalizationString(string.Format("guide{0:00}_description", pageNumber));
            Sprite s = BushidoAssetManager.Instance.GetSprite(string.Format("guide{0:00}_img01", pageNumber));
            // Without a sprite for the key the prefab's current sprite stays, but the image is
            // still shown.
            if (s != null)
            {
                Image.sprite = s;
            }
            Image.gameObject.SetActive(true);
            // Hides the Video child, so after Init the page shows the still image.
            Helper.GetChildByName(gameObject, "Video").SetActive(false);
        }

        public void PlayAgain()
        {
            
        }
    }
}
