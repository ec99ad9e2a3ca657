/*
 * Announces a new season. Show fills the header and two descriptions from localization, creates
 * the player's kamon on first use and re-initializes it each time, then opens the window through
 * the base Show. Awake registers I, creates the sound stored in the inherited _openWindowAudio,
 * starts hidden and wires the OK button to Hide.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class NewSeasonWindowController : BaseWindowController
    {
        public static NewSeasonWindowController I { get; private set; }

        public RectTransform KamonRoot;
        public GameObject KamonPrefab;
        KamonController _kamonController;

        public Text NewSeasonHeader;
        public Text NewSeasonDescription;
        public Text SeasonDescription;
        public Button ButtonOK;

        public virtual void Awake()
        {
            try
            {
                I = this;
                // The sound goes into the base class's _openWindowAudio field, using Init's return
                // value.
                _openWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("battle_levelups", AudioType.EffectOnce);

                gameObject.SetActive(false);
                // Runtime listeners are cleared first, so calling Awake again does not stack extra
                // Hide handlers.
                ButtonOK.onClick.RemoveAllListeners();
                ButtonOK.onClick.AddListener(() =>
                {
                    Hide();
                });
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }

        public void Show()
        {
            try
            {
                // The header is the localized "new_season" text with "!" appended.
                NewSeasonHeader.text = $"{Helper.GetLocalizationString("new_season")}!";
                NewSeasonDescription.text = $"{Helper.GetLocalizationString("new_season_started")}";
                SeasonDescription.text = $"{Helper.GetLocalizationString("new_season_description")}";

                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
                }
                _kamonController.Init(Game.I.Me.Kamon);

                base.Show();
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }
    }
}
