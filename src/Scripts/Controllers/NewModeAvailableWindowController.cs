/*
 * Window that announces a newly available game mode. Awake registers the instance, attaches its
 * audio source, hides the window and makes the OK button close it. Show fills the three texts with
 * localized strings, creates the kamon view only on the first call, refreshes it with the player's
 * kamon and then opens the window through the base class. Exceptions in either method are logged,
 * not rethrown.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using AudioType = Assets.Scripts.Controllers.UI.AudioType;


namespace Assets.Scripts.Controllers
{
    public class NewModeAvailableWindowController : BaseWindowController
    {
        public static NewModeAvailableWindowController I { get; private set; }

        public RectTransform KamonRoot;
        public GameObject KamonPrefab;
        private KamonController _kamonController;
        
        public Text NewSeasonHeader;
        public Text NewSeasonDescription;
        public Text SeasonDescription;

        public Button ButtonOK;

        public virtual void Awake()
        {
            try
            {
                I = this;
                // _openWindowAudio is not declared in this class, so it comes from
                // BaseWindowController.
                _openWindowAudio =
                    gameObject.AddComponent<GameAudioSourceController>().Init("battle_levelups",
                        AudioType.EffectOnce);
                gameObject.SetActive(false);

                // Clears listeners added at run time so that Hide is the only handler attached
                // here.
                ButtonOK.onClick.RemoveAllListeners();
                ButtonOK.onClick.AddListener(() => { Hide(); });


            }
            catch(System.Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }

        public void Show()
        {
            try
            {
                NewSeasonHeader.text = string.Format("{0}",Helper.GetLocalizationString("new_mode_header"));
                NewSeasonDescription.text = string.Format("{0}", Helper.GetLocalizationString("new_mode_description"));
                SeasonDescription.text = string.Format("{0}", Helper.GetLocalizationString("rating_mode_description"));

                // The kamon view is built once and reused; Init runs on every Show so it shows the
                // current kamon.
                if(_kamonController== null)
                { 
                    _kamonController = KamonController.Create(KamonRoot,KamonPrefab,true);
                }
                _kamonController.Init(Game.I.Me.Kamon);

                base.Show();
            }
            catch(System.Exception exc)
            {
                GameState.Instance.Logger.LogException(exc.ToString());
            }
        }
    } 
}
