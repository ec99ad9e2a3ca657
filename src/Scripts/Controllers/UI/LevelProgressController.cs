/*
 * Shows the player's level badge: a background sprite picked by league, the player's kamon, the
 * level number and a circular experience bar.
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
    public class LevelProgressController : MonoBehaviour
    {
        [Serializable]
        public struct LegueBackImage
        {
            public int Legue;
            public Sprite Sprite;
        }

        public UICircleProgress AccountPogress;
        public Image LevelBack;
        public LegueBackImage[] LegueSprites;
        public RectTransform KamonRoot;
        public GameObject KamonPrefab;

        public Text LevelText;

        private KamonController _kamonController;

        public void Init()
        {
            // FirstOrDefault on this struct array yields a default entry with a null Sprite when
            // no league matches, so the check below keeps the current background.
            Sprite s = LegueSprites.FirstOrDefault(x => x.Legue == Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).LeagueType)
                .Sprite;
            if (s != null)
            {
                LevelBack.sprite = s;
            }
            if (_kamonController == null)
            {
                // The kamon is created once per component; later Init calls only refresh it.
                _kamonController = KamonController.Create(KamonRoot, KamonPrefab,true);
            }
            _kamonController.Init(Game.I.Me.Kamon);
            // Experience over the current level's experience value, cast to float to avoid integer
            // division, e.g. 150 of 600 gives 0.25.
            AccountPogress.Progress = (float)Game.I.Me.Experience/(float)Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).Experience;
            LevelText.text = Game.I.Me.Level.ToString();
        }
    }
}
