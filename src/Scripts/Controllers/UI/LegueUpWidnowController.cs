/*
 * Shows the league-up window. Awake stores the instance in I, hides the object and makes OK hide
 * the window. Show fills it for the current player: a kamon created once and reused, a new level
 * progress widget, and localized texts naming the league of the player's level. Any exception in
 * either is logged instead of thrown.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class LegueUpWidnowController : BaseWindowController
    {
        public RectTransform KamonRoot;
        public GameObject KamonPrefab;

        public Button ButtonOK;
        public RectTransform LevelProgressRoot;
        public GameObject LevelProgressPrefab;
        public Text LegueUpText;
        public Text LegueUpDescriptionText;
        public Text LegueUpDescriptionText2;

        private KamonController _kamonController;
        public static LegueUpWidnowController I { get; private set; }

        public virtual void Awake()
        {
            try
            {
                I = this;
                gameObject.SetActive(false);
                // Clears listeners set on the button, leaving Hide as its only handler.
                ButtonOK.onClick.RemoveAllListeners();
                ButtonOK.onClick.AddListener(delegate {
                    Hide();
                });
            }
            catch(Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
        }

        public void OnFinishAnimation()
        {
            Debug.LogError("finish");
        }


        public override void Show()
        {
            try
            {
                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
                }
                _kamonController.Init(Game.I.Me.Kamon);
                // Unlike the kamon, a new progress widget is instantiated under LevelProgressRoot
                // on every Show.
                var v = Instantiate(LevelProgressPrefab);
                v.transform.SetParent(LevelProgressRoot, false);
                v.transform.localPosition = Vector2.zero;
                v.GetComponent<LevelProgressController>().Init();
                LegueUpText.text = Helper.GetLocalizationString("legue_up");
                LegueUpDescriptionText2.text = Helper.GetLocalizationString("legue_up_description2");
                // The league comes from the level table entry for the player's level; if no
                // configured league has that type, LegueUpDescriptionText keeps its previous text.
                int legueType = Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).LeagueType;
                if (Game.I.Config.Leagues.Any(x => x.Type == legueType))
                {
                    string legueName = Game.I.Config.Leagues.First(x => x.Type == legueType).NameCode;
                    // The localized legue_up_description is used as a format string with the
                    // localized league name as its argument.
                    LegueUpDescriptionText.text = String.Format(Helper.GetLocalizationString("legue_up_description"),
                        Helper.GetLocalizationString(legueName));
                }
                // Reached only when every step above succeeds; an earlier exception skips showing
                // and is just logged.
                base.Show();
            }
            catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());

            }
        }
    }
}
