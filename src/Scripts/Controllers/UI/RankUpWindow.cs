/*
 * Singleton window that shows the rank panel starting from a given rating and plays a victory or
 * defeat sound. Show prepares the panel from the earlier rating and picks the sound by comparing
 * that rating with the current points. FillStars then starts the panel's animation toward the
 * current rating, so Show must come first.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class RankUpWindow : BaseWindowController
    {
        public Image Raycaster;
        public RankInfoController RankController;
        private GameAudioSourceController _levelup;
        private GameAudioSourceController _leveldown;

        public static RankUpWindow I { get; private set; }

        /// <summary>
        /// Registers the singleton, starts hidden and adds one audio source for each outcome; any
        /// exception is logged, not rethrown.
        /// </summary>
        public virtual void Awake()
        {
            try
            {
                I = this;
                gameObject.SetActive(false);
                _levelup = gameObject.AddComponent<GameAudioSourceController>();
                _levelup.Init("battle_victory", AudioType.EffectOnce);
                _leveldown = gameObject.AddComponent<GameAudioSourceController>();
                _leveldown.Init("battle_defeat", AudioType.EffectOnce);
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public void Show(Rating rating)
        {
            try
            {
                // Turns on the click-blocking image while the window is open; Hide turns it off
                // again.
                Raycaster.raycastTarget = true;
                RankController.Init(rating);
                Show();
                // The argument is the earlier rating. A drop in points plays the defeat sound, and
                // an unchanged or higher total plays the victory sound.
                if (Game.I.Me.RatingPoints < rating.Points)
                {
                    _leveldown.Play();
                }
                else
                {
                    _levelup.Play();
                }
            }
            catch (Exception e)
            {
                GameState.Instance.Logger.LogException(e.ToString());
            }
        }

        public override void Hide()
        {
            Raycaster.raycastTarget = false;
            base.Hide();
        }

        public void FillStars()
        {
            // The coroutine runs on this window, so the animation's 0.4 s wait and its tweens
            // follow this object.
            StartCoroutine(RankController.UpdateRankAnimation());
        }
    }
}
