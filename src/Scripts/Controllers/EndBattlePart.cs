/*
 * Fills the end-of-battle window for one side: background, owner flag, player name, experience
 * reward and one figure per listed unit. InitWindow does this only when Game.I.Me is set. It reads
 * the owner from the first unit, and reads names, unit quality and levels from the current room.
 * CreateUnitObject builds each unit figure, and the resulting objects go to UnitPlacer for layout.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class EndBattlePart : MonoBehaviour
    {
        public Text RewardText;

        public Text RewardExperienceCount;

        public GameObject WinsRays;

        public Transform FlagRoot;

        public GameObject FlagPrefab;

        public GameObject UnitPrefab;

        public List<Transform> UnitSlots;

        public Image BackGoundImage;

        public UnitPlaserEndBattle UnitPlacer;

        [Header("Sprite Region")]
        public Sprite DefWindow;

        public Sprite DefButton;

        public Sprite DefButtonHover;

        public Sprite WinWindow;

        public Sprite WinButton;

        public Sprite WinButtonHover;

        public Sprite WinBack;

        public Sprite LoseBack;

        public Text PlayerName;

        private Scripts.Controllers.UI.GameAudioSourceController _winnerSound;

        private Scripts.Controllers.UI.GameAudioSourceController _defeatSound;

        private EndBattleData _endBattleData;

        private List<string> _upUnits;

        /// <summary>
        /// upUntis must hold at least one unit, because First() on an empty list throws and nothing
        /// here catches it. The owner flag is added only when that owner is not the local player.
        /// </summary>
        public void InitWindow(EndBattleData data, List<Unit> upUntis, bool winner)
        {
            _endBattleData = data;
            if(Game.I.Me != null)
            {
                BackGoundImage.sprite = !winner ? LoseBack : WinBack;

                if(upUntis.First().OwnerId != Game.I.Me.UserId)
                {
                    var flag = Instantiate(FlagPrefab);
                    flag.transform.SetParent(FlagRoot, false);
                    flag.transform.localPosition = Vector3.zero;
                    flag.GetComponent<UI.EndBattleFlagController>().Init(upUntis.First().OwnerId, winner);
                }
                PlayerName.transform.parent.gameObject.SetActive(true);

                RewardText.text = Helper.GetLocalizationString("loc_your_reward");
                // Experience is shown only for a winner with a positive gain; every other case
                // shows 0.
                RewardExperienceCount.text = (winner && data.GainExp > 0) ? data.GainExp.ToString() : "0";
                PlayerName.text = GameState.Instance.CurrentRoom.GetPlayerDatas[upUntis.First().OwnerId].Name;
                SpriteState ss = new SpriteState();
                ss.highlightedSprite = !winner ? DefButtonHover : WinButtonHover;
                ss.pressedSprite = !winner ? DefButton : WinButton;
                ss.disabledSprite = !winner ? DefButton : WinButton;

                var uIndex = 0;

                List<GameObject> units = new List<GameObject>();
                foreach (var upUnit in upUntis)
                {
                    units.Add(CreateUnitObject(upUnit.UniqId, winner));
                    uIndex++;
                }
                UnitPlacer.Init(units, 1.2f);
            }
        }

        public void HideName()
        {
            PlayerName.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both outcomes hide the figure's animation root; a winner's figure also gets the room's
        /// quality and its level minus one.
        /// </summary>
        public GameObject CreateUnitObject(string unitId, bool winner)
        {
            var o = Instantiate(UnitPrefab);
            var fbuc = o.GetComponent<UI.FinishBattleUnitController>();
            fbuc.Init(unitId);
            if (winner)
            {
                fbuc.AnimationRoot.SetActive(false);
                fbuc.SetLevel(GameState.Instance.CurrentRoom.GetUnitQuality(unitId), GameState.Instance.CurrentRoom.GetUnitLevel(unitId) - 1);
            }
            else
            {
                fbuc.AnimationRoot.SetActive(false);
            }
            return o;
        }
    }
}
