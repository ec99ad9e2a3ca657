/*
 * Shows the player's rank as a row of star images under one active rank root plus a level number,
 * and animates changes to it. Init stores a starting Rating, shows the root for its rank and fills
 * stars up to its CurrentPoints. UpdateRankAnimation later builds a Rating from the current rating
 * points and splashes the stars between the old and new points through DeltaStar. If the level
 * changed, it then splashes the level icon and redraws the stars for the new rank through
 * UpdateStarByRating. Every visible change goes through CreateSplash, which swaps a sprite while a
 * temporary overlay is fully shown. Init must run before UpdateRankAnimation, because the
 * animation compares against the rating Init stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class RankInfoController : MonoBehaviour
    {
        public List<RankStar> PlayerRankRoots;
        public Text RankIcon;
        public Sprite ActiveStar;
        public Sprite RankSplash;
        public Sprite EmptyStart;
        /// <summary>
        /// Baseline set by Init; UpdateRankAnimation and DeltaStar measure every change from it,
        /// and nothing here updates it afterwards.
        /// </summary>
        private Rating _playerRating;
        /// <summary>
        /// DeltaStar can call its callback once per animated star, so this flag keeps the level
        /// splash to a single run per animation.
        /// </summary>
        private bool _isRankUpped;

        public void Init(Rating playerRating = null)
        {
            playerRating = playerRating ?? new Rating(Game.I.Me.RatingPoints);
            _playerRating = playerRating;
            PlayerRankRoots.ForEach(x =>
            {
                // Only the root whose Rank equals the current rank stays visible, and all other
                // roots are hidden.
                x.Root.SetActive(x.Rank == playerRating.CurrentRank);
                // The count is 1-based here, so with CurrentPoints = 2 the first two stars get
                // ActiveStar. Later stars keep whatever sprite they already had.
                var index = 1;
                foreach (var star in x.Stars)
                {
                    if (index <= playerRating.CurrentPoints)
                    {
                        star.GetComponent<Image>().sprite = ActiveStar;
                    }

                    index++;
                }
            });
            SetLevelIcon(playerRating.Level);
        }

        private void SetLevelIcon(int level)
        {
            RankIcon.text = level.ToString();
        }


        public IEnumerator UpdateRankAnimation()
        {
            // Waits 0.4 s before comparing ratings, so the animation starts after the window has
            // appeared.
            yield return new WaitForSeconds(0.4f);
            _isRankUpped = false;
            var playerRating = new Rating(Game.I.Me.RatingPoints);
            var isLevelUpdated = playerRating.Level != _playerRating.Level;
            // For example, 5 stored and 7 current give +2, which DeltaStar counts forward from the
            // stored CurrentPoints.
            var deltaPoints = playerRating.Points - _playerRating.Points;
            DeltaStar(deltaPoints, () =>
            {
                // Skips when the level is unchanged or when an earlier star's callback has already
                // started the level splash.
                if (!isLevelUpdated || _isRankUpped)
                {
                    return;
                }
                _isRankUpped = true;
                // The level number changes at the peak of the icon splash, and the stars are
                // redrawn only after that splash has faded out.
                CreateSplash(RankIcon.gameObject, () =>
                {
                    SetLevelIcon(playerRating.Level);
                }, () =>
                {
                    UpdateStarByRating(playerRating);
                });
            });
        }

        /// <summary>
        /// The stars are looked up under the new rating's rank, whose root is made the active one. Only
        /// stars whose sprite disagrees with the new CurrentPoints get a splash.
        /// </summary>
        private void UpdateStarByRating(Rating rating)
        {
            // The index is 0-based here, so the stars whose index is below CurrentPoints are the
            // ones that should be active.
            var index = 0;
            PlayerRankRoots.ForEach(x => x.Root.SetActive(x.Rank == rating.CurrentRank));
            foreach (var star in PlayerRankRoots.Find(x => x.Rank == rating.CurrentRank).Stars)
            {
                // Flips only mismatched stars. With CurrentPoints = 1, an empty star 0 turns
                // active and an active star 2 turns empty, while matching stars are left alone.
                if (index < rating.CurrentPoints && star.GetComponent<Image>().sprite == EmptyStart ||
                    index >= rating.CurrentPoints && star.GetComponent<Image>().sprite == ActiveStar)
                {
                    GameObject newStart = star;
                    // The opposite sprite is chosen now, before the splash starts, and the closure
                    // swaps it in at the splash peak.
                    var starForReplace = newStart.GetComponent<Image>().sprite == EmptyStart ? ActiveStar : EmptyStart;
                    CreateSplash(newStart, () =>
                    {
                        newStart.GetComponent<Image>().sprite = starForReplace ;
                    });
                }
                index++;
            }
        }

        /// <summary>
        /// The range covers star indices from begin up to but not including end. With CurrentPoints
        /// = 1 and delta = 2 it covers indices 1 and 2. With delta = -1 it covers only index 0.
        /// When no star is in range, the callback runs once right away.
        /// </summary>
        private void DeltaStar(int delta, Action callback)
        {
            var index = 0;
            // A negative delta counts back from CurrentPoints. With CurrentPoints = 3 and delta =
            // -2, begin = 1 and end = 3. Indices past the end of the star list are never reached.
            var begin = delta >= 0 ? _playerRating.CurrentPoints : _playerRating.CurrentPoints + delta;
            var end = delta >= 0 ? _playerRating.CurrentPoints + delta : _playerRating.CurrentPoints;
            var animated = false;
            foreach (var star in PlayerRankRoots.Find(x => x.Rank == _playerRating.CurrentRank).Stars)
            {
                if (index >= begin && index < end)
                {
                    animated = true;
                    var newStart = star;
                    CreateSplash(newStart, () =>
                    {
                        // A gain makes the star active and a loss makes it empty; the swap happens
                        // when the overlay is fully visible.
                        newStart.GetComponent<Image>().sprite = delta >= 0 ? ActiveStar : EmptyStart;
                    }, () => { callback(); });
                }
                index++;
            }
            if (!animated)
            {
                callback();
            }
        }

        private void CreateSplash(GameObject gObject, Action callbackOnShow, Action callbackOnHide = null)
        {
            var splash = new GameObject();
            var imageSplash = splash.AddComponent<Image>();
            imageSplash.sprite = RankSplash;
            // The overlay is parented under this controller, not under the target, and then placed
            // at the target's world position.
            splash.transform.SetParent(gameObject.transform, false);
            splash.GetComponent<RectTransform>().sizeDelta = gObject.GetComponent<RectTransform>().sizeDelta;
            splash.transform.position = gObject.transform.position;
            // Scaled to 2.5 times the target's size, so the splash reaches past the star or icon
            // it covers.
            splash.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            // Alpha starts at 0 so that the first fade is a fade-in.
            imageSplash.color = new Color(255, 255, 255, 0);
            // Fades in over 0.4 s, runs callbackOnShow, fades out over 0.4 s, runs the optional
            // hide callback and then destroys the overlay, about 0.8 s in all.
            imageSplash.DOFade(1, 0.4f).OnComplete(() =>
            {
                callbackOnShow();
                imageSplash.DOFade(0, 0.4f).OnComplete(() =>
                {
                    if (callbackOnHide != null)
                    {
                        callbackOnHide();
                    }
                    Destroy(splash);
                });
            });
        }

        /// <summary>
        /// Serializable so that each rank's root and its ordered stars can be assigned in the
        /// Inspector.
        /// </summary>
        [Serializable]
        public struct RankStar
        {
            public int Rank;
            public GameObject Root;
            public List<GameObject> Stars;
        }
    }
}
