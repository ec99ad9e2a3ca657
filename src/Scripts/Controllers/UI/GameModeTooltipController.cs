/*
 * Fills a game-mode tooltip with a localized title and description for the Skirmish, Casual or
 * Friend battle type passed in as tooltip data. After one frame it grows the tooltip to fit the
 * description, then shows it.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class GameModeTooltipController : TooltipContentController
    {
        public RectTransform DescriptionRoot;
        public Text GameModeTitle;
        public Text GameModeDescription;

        private BattleType _battleType;

        public override void InitControll(Vector2 anchor, object Data = null)
        {
            base.InitControll(anchor, Data);

            // Data must be a boxed int, or this cast throws; a battle type other than the three
            // handled leaves the texts unchanged.
            _battleType = (BattleType)(int)Data;

            Init();
        }

        private void Init()
        {
            switch (_battleType)
            {
                case BattleType.Skirmish:
                {
                    GameModeTitle.text = Helper.GetLocalizationString("tooltip_play_button_normal");
                    GameModeDescription.text = Helper.GetLocalizationString("tooltip_normal_game_description");
                    break;
                }
                case BattleType.Casual:
                {
                    GameModeTitle.text = Helper.GetLocalizationString("tooltip_play_button_train");
                    GameModeDescription.text = Helper.GetLocalizationString("tooltip_casual_game_description");
                    break;
                }
                case BattleType.Friend:
                {
                    GameModeTitle.text = Helper.GetLocalizationString("tooltip_duels");
                    GameModeDescription.text = Helper.GetLocalizationString("tooltip_duels_description");
                    break;
                }
            }

            StartCoroutine(SetHeight());
        }

        private IEnumerator SetHeight()
        {
            // Waiting one frame lets the UI layout compute DescriptionRoot's size before it is
            // read.
            yield return null;
            // Grows relative to the current height: a root of 100 and a description of 80 become
            // 100 + 80 − 30 = 150.
            Root.sizeDelta = new Vector2(Root.sizeDelta.x, Root.sizeDelta.y + DescriptionRoot.sizeDelta.y - 30f);
            Show();
        }
    }
}
