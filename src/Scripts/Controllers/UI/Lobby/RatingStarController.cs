/*
 * Shows the player's rank as a number above a row of up to five star images, but only for players
 * at level 20 or higher. Awake caches the first five Image children of StarParent and fills a
 * table of which star slots each rank size uses. OnEnable then builds a Rating from the player's
 * rating points and switches the stars on or off to match it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.Data;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class RatingStarController : MonoBehaviour
    {

        public Transform StarParent;
        public GameObject TextParent;
        public Text RankText;

        private Rating _rating;
        private Image[] _images = new Image[5];
        /// <summary>
        /// Maps Rating.MaxPoints to the star slots it uses, placed symmetrically around slot 2.
        /// Example: 2 uses slots 1 and 3.
        /// </summary>
        private Dictionary<int, int[]> _usedStars = new Dictionary<int, int[]>();

        private void Awake()
        {
            CachImages();
            FillUsedStars();
        }

        private void FillUsedStars()
        {
            _usedStars[2] = new[] { 1, 3 };
            _usedStars[3] = new[] { 1, 2, 3 };
            _usedStars[4] = new[] { 0, 1, 3, 4 };
            _usedStars[5] = new[] { 0, 1, 2, 3, 4 };
        }

        private void OnEnable()
        {
            // Below level 20, both the stars and the rank text are hidden and no Rating is built.
            if (Game.I.Me.Level >= 20)
            {
                SetRatingActive(true);
                FillVisualForRating();
            }
            else
            {
                SetRatingActive(false);
            }

        }

        private void SetRatingActive(bool active)
        {
            StarParent.gameObject.SetActive(active);
            TextParent.gameObject.SetActive(active);
        }

        private void FillVisualForRating()
        {
            _rating = new Rating(Game.I.Me.RatingPoints);

            // When CurrentRank is 0, the text shows 1 instead of Level, and all five stars are
            // lit.
            if (_rating.CurrentRank == 0)
            {
                RankText.text = "1";
            }
            else
            {
                RankText.text = _rating.Level.ToString();
            }

            FillStars();
        }

        private void FillStars()
        {
            for (int i = 0; i < _images.Length; i++)
            {
                if (_rating.CurrentRank == 0)
                {
                    _images[i].gameObject.SetActive(true);
                    _images[i].sprite = BushidoAssetManager.Instance.GetSprite("star_on");
                }
                else if (_usedStars[_rating.MaxPoints].Any(x => x == i))
                {
                    _images[i].gameObject.SetActive(true);
                }
                else
                {
                    _images[i].gameObject.SetActive(false);
                }
            }

            if (_rating.CurrentRank != 0)
            {
                for (int i = 0; i < _usedStars[_rating.MaxPoints].Length; i++)
                {
                    // Stars fill left to right through the used slots. Example: MaxPoints 3 and
                    // CurrentPoints 2 light slots 1 and 2 and leave slot 3 off.
                    if (i < _rating.CurrentPoints)
                    {
                        _images[_usedStars[_rating.MaxPoints][i]].sprite = BushidoAssetManager.Instance.GetSprite("star_on");
                    }
                    else
                    {
                        _images[_usedStars[_rating.MaxPoints][i]].sprite = BushidoAssetManager.Instance.GetSprite("star_off");
                    }
                }
            }
        }

        private void CachImages()
        {
            int index = 0;

            // Children without an Image are skipped. Fewer than five images leaves null entries,
            // which FillStars would then dereference.
            foreach (Transform star in StarParent)
            {
                if (index < _images.Length)
                {
                    var image = star.gameObject.GetComponent<Image>();
                    if (image != null)
                    {
                        _images[index] = image;
                        index++;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }
}
