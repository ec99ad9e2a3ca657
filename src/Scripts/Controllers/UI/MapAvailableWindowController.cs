/*
 * A popup that announces a newly available map. Show looks the map up by index, sets its image and
 * localized name, prepares the player's kamon emblem, then opens the window and plays a level-up
 * sound. Exceptions in Awake or Show are logged rather than thrown.
 */
using System;
using System.Linq;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;
using UnityEngine.UI;
using Game = Assets.Logic.LogicBushido.Data.Game;
namespace Assets.Scripts.Controllers.UI
{
    public class MapAvailableWindowController : BaseWindowController
    {
        public static MapAvailableWindowController Instance { get; private set; }
        public Image MapImage;
        public Text MapAvailableName;
        public RectTransform KamonRoot;
        public GameObject KamonPrefab;
        KamonController _kamonController;
        GameAudioSourceController _levelUpAudio;

        private void Awake()
        {
            try
            {
                Instance = this;
                _levelUpAudio = gameObject.AddComponent<GameAudioSourceController>();
                _levelUpAudio.Init("battle_levelups", AudioType.EffectOnce);
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }

        public void Show(int mapIndex)
        {
            try
            {
                // ElementAtOrDefault gives null for an out-of-range index. For example, index 10
                // with five maps hides the window through SuperHide and does nothing else.
                var mapData = Game.I.Maps.Maps.ElementAtOrDefault(mapIndex);
                if (mapData == null)
                {
                    SuperHide();
                    return;
                }
                // Sprites are looked up as "newmap_" plus the map's ImageName; if none is found,
                // the image keeps its previous sprite.
                var sprite = BushidoAssetManager.Instance.GetSprite("newmap_" + mapData.ImageName);
                if (sprite != null)
                {
                    MapImage.sprite = sprite;
                }
                MapAvailableName.text = string.Format(Helper.GetLocalizationString("available_map_name"), Helper.GetLocalizationString(mapData.Name));
                // The kamon controller is created once and reused, but Init runs on every Show so
                // it reflects the player's current kamon.
                if (_kamonController == null)
                {
                    _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
                }
                _kamonController.Init(Game.I.Me.Kamon);

                Show();
                _levelUpAudio.Play();
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }
    }
}
