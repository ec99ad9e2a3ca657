/*
 * Draws one object inside a battle history entry: a unit with optional dice, stat and effect
 * details, an ability card, or a map token. Each Init method sets ObjectType and fills the
 * matching prefab. Unit and card inits call CheckRelation, which looks up this object's sibling
 * list in the parent HistoryElementController to link it to the previous object. The owner, found
 * from the unit or from whose turn it is, selects the own or enemy background and dice sprites.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class BattleHistoryObjectController : MonoBehaviour
    {
        public Image RelationIcon;
        public GameObject RelationLink;
        public GameObject UnitPrefab;
        public Transform UnitInfoRoot;
        public Transform UnitRoot;
        public GameObject UnitFullInfo;
        public GameObject CardPrefab;
        public RectTransform CardRoot;
        public Image Background;
        public Sprite MyBackgroundSprite;
        public Sprite EnemyBackgroundSprite;
        public Image TokenImage;
        public GameObject[] Dices;
        public string OwnerId = string.Empty;
        
        public Sprite MyMoralDice;
        public Sprite MyHitDice;
        public Sprite MyMissDice;
        public Sprite EnemyMoralDice;
        public Sprite EnemyHitDice;
        public Sprite EnemyMissDice;

        public Transform PassiveAbilityRoot;
        public GameObject PassiveAbility;
        public GameObject ParameterPrefab;
        public Image ParameterImage;
        public Text ParameterText;
        public Transform ParametesRoot;
        public Color GreenColor;
        public Color SimpleRedColor;
        public Color RedColor;
        public Sprite LoseArmorIcon;
        public Sprite GetArmorIcon;
        public Sprite LoseToughnessIcon;
        public Sprite GetToughnessIcon;
        public Sprite AgilityIcon;

        public HistoryElementController ParentControll;

        [HideInInspector]
        public Type ObjectType;
        /// <summary>
        /// Dice layout offsets indexed by how many dice were rolled. Index 0 is unused and indices
        /// 1 to 6 hold that many positions, so a roll is expected to have 1 to 6 dice and Dices
        /// needs at least that many entries.
        /// </summary>
        private List<List<Vector2>> DicePositions = new List<List<Vector2>>()
        {
            null,
            new List<Vector2>() { new Vector2(-5, 0) },
            new List<Vector2>() { new Vector2(16, 24), new Vector2(-27, -25) },
            new List<Vector2>() { new Vector2(-6, 40), new Vector2(-50, -10), new Vector2(36, -10) },
            new List<Vector2>() { new Vector2(-2, 44), new Vector2(-50, -2), new Vector2(44, -6), new Vector2(-8, -46) },
            new List<Vector2>() { new Vector2(-6, 52), new Vector2(-66, 12), new Vector2(58, 20), new Vector2(34, -36), new Vector2(-34, -43) },
            new List<Vector2>() { new Vector2(-10, 64), new Vector2(-70, 23), new Vector2(60, 30), new Vector2(-4, -4), new Vector2(-54, -48), new Vector2(56, -41) }
        };

        public enum Type
        {
            Unit,
            UnitCard,
            OrderCard,
            Token
        }

        /// <summary>
        /// Sets ObjectType before FillUnit so that CheckRelation, called inside it, sees a unit.
        /// FillUnit also sets OwnerId, which myTurn then reads.
        /// </summary>
        public void InitUnitWithStats(string unitId, HistoryToShow historyElement)
        {
            ObjectType = Type.Unit;
            FillUnit(unitId, UnitInfoRoot);
            var myTurn = OwnerId.Equals(GameState.Instance.MyId);
            if (historyElement.UnitDices.ContainsKey(unitId))
            {
                var diceResult = historyElement.UnitDices[unitId];
                var points = diceResult.ActivePoints;
                // Counts results above 3. Dice below Moral by index are drawn as moral, then
                // indices below this count as hits, and the rest as misses at half alpha. For
                // example, with Moral 1 and Result {5,4,2}, hitCount is 2, so index 0 is moral, 1
                // is a hit and 2 is a miss.
                var hitCount = diceResult.Result.Count(x => x > 3);
                for (var i = 0; i < diceResult.Result.Count; i++)
                {
                    Dices[i].SetActive(true);
                    var diceIcon = Dices[i].transform.FindChild("Icon").GetComponent<Image>();
                    var needBlock = false;
                    if (i < diceResult.Moral)
                    {
                        diceIcon.sprite = !myTurn ? EnemyMoralDice : MyMoralDice;
                        // points starts at ActivePoints and drops once for each moral or hit die,
                        // and a die gets the Block overlay when points ≤ BlockCount. With
                        // ActivePoints 3 and BlockCount 1, only the third counted die is blocked.
                        needBlock = points <= diceResult.BlockCount;
                        points--;
                    }
                    else if (i < hitCount)
                    {
                        diceIcon.sprite = !myTurn ? EnemyHitDice : MyHitDice;
                        needBlock = points <= diceResult.BlockCount;
                        points--;
                    }
                    else
                    {
                        diceIcon.sprite = !myTurn ? EnemyMissDice : MyMissDice;
                        Dices[i].GetComponent<CanvasGroup>().alpha = 0.5f;
                    }

                    var diceTransform = Dices[i].GetComponent<RectTransform>();

                    diceTransform.anchoredPosition = DicePositions[diceResult.Result.Count][i];
                    if (needBlock)
                    {
                        Dices[i].transform.FindChild("Block").gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                foreach (var dice in Dices)
                {
                    dice.SetActive(false);
                }
            }

            if (historyElement.UnitStatChanges.ContainsKey(unitId))
            {
                foreach (var statChanges in historyElement.UnitStatChanges[unitId])
                {
                    // Zero changes are skipped, and only the Armor and Toughness keys produce a
                    // card; other keys are ignored.
                    if (statChanges.Value == 0)
                    {
                        continue;
                    }
                    switch (statChanges.Key)
                    {
                        case "Armor":
                            ParameterImage.sprite = statChanges.Value > 0 ? GetArmorIcon : LoseArmorIcon;
                            CreateParameterCard(statChanges);
                            break;
                        case "Toughness":
                            ParameterImage.sprite = statChanges.Value > 0 ? GetToughnessIcon : LoseToughnessIcon;
                            CreateParameterCard(statChanges);
                            break;
                    }
                }
            }
            if (historyElement.EffectToDices.ContainsKey(unitId))
            {
                foreach (var passiveAbility in historyElement.EffectToDices[unitId])
                {
                    var temp = Instantiate(PassiveAbility);
                    temp.transform.SetParent(PassiveAbilityRoot, false);
                    temp.SetActive(true);
                    var text = temp.GetComponent<Text>();
                    // Zero or negative effect values are shown in SimpleRedColor and positive ones
                    // in GreenColor.
                    text.color = passiveAbility.Item2 <= 0 ? SimpleRedColor : GreenColor;
                    if (passiveAbility.Item1 == AbilityType.ConcentrationDebuff)
                    {
                        text.gameObject.AddComponent<InlineTextAdder>().SetText(Helper.GetLocalizationString(Ability.GetNameCodeByType(passiveAbility.Item1)));
                    }
                    else
                    {
                        // Builds the name, a space and the value, then adds " :bdc" for a positive
                        // value, " :pdc" for a negative one and nothing for zero. For example, a
                        // value of 2 gives "<name> 2 :bdc". ConcentrationDebuff above shows the
                        // name alone.
                        text.gameObject.AddComponent<InlineTextAdder>().SetText(Helper.GetLocalizationString(Ability.GetNameCodeByType(passiveAbility.Item1)) + " " + passiveAbility.Item2 + (passiveAbility.Item2 > 0 ? " :bdc" : passiveAbility.Item2 < 0 ? " :pdc" : string.Empty));
                    }
                }
            }
            UnitFullInfo.SetActive(true);
        }

        /// <summary>
        /// Writes the colour and value onto the shared ParameterText, then clones ParameterPrefab
        /// under ParametesRoot. Values at or below zero use RedColor, although the caller never
        /// passes zero.
        /// </summary>
        private void CreateParameterCard(KeyValuePair<string, int> statChanges)
        {
            ParameterText.color = statChanges.Value > 0 ? GreenColor : RedColor;
            ParameterText.text = statChanges.Value.ToString();
            var temp = Instantiate(ParameterPrefab);
            temp.transform.SetParent(ParametesRoot, false);
            temp.SetActive(true);
        }

        public void InitUnit(string unitId)
        {
            ObjectType = Type.Unit;
            FillUnit(unitId, UnitRoot);
        }

        /// <summary>
        /// A null or empty id, or an id with no unit on the map, leaves the object unchanged,
        /// including OwnerId.
        /// </summary>
        private void FillUnit(string unitId, Transform root)
        {
            if (unitId == null || unitId == string.Empty)
            {
                return;
            }
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(unitId);
            if (unit == null)
            {
                return;
            }
            // OwnerId must be set before CheckRelation, which compares it with the previous
            // object's owner.
            OwnerId = unit.OwnerId;
            CheckRelation();
            var temp = Instantiate(UnitPrefab);
            temp.transform.SetParent(root, false);
            temp.transform.localPosition = Vector3.zero;
            var currUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(unitId);
            Background.sprite = !currUnit.OwnerId.Equals(GameState.Instance.MyId) ? EnemyBackgroundSprite : MyBackgroundSprite;
            var unitView = temp.GetComponent<UnitDragController>();
            // Shows the unit with its quality and its owner's colours, with dragging turned off
            // because this is a display-only copy.
            unitView.Init(currUnit.UnitCode, (int)GameState.Instance.CurrentRoom.GetUnitQuality(unitId), GameState.Instance.CurrentRoom.GetUnitColors(currUnit.OwnerId));
            unitView.EnableDrag = false;
        }

        /// <summary>
        /// If no configured card has this ability type the method returns before ObjectType is set.
        /// Otherwise the first matching card decides between unit card and order card.
        /// </summary>
        public void InitCard(AbilityType abilityType)
        {
            if (!Game.I.Config.Cards.Any(x => x.Value.AbilityType == abilityType))
            {
                return;
            }
            ObjectType = Game.I.Config.Cards.First(x => x.Value.AbilityType == abilityType).Value.IsUnitCard
                ? Type.UnitCard : Type.OrderCard;
            CheckRelation();
            var abilityCode =
                Game.I.Config.Cards.FirstOrDefault(x => x.Value.AbilityType == abilityType).Key;
            // Unlike units, cards pick their background from whose turn it is now, not from an
            // owner.
            if (GameState.Instance.CurrentRoom.IsMyTurn())
            {
                Background.sprite = MyBackgroundSprite;
            }
            else
            {
                Background.sprite = EnemyBackgroundSprite;
            }
            var temp = Instantiate(CardPrefab);
            temp.transform.SetParent(CardRoot, false);
            temp.transform.localPosition = Vector3.zero;
            // Sizes the card to fill CardRoot.
            temp.GetComponent<RectTransform>().sizeDelta = CardRoot.sizeDelta;
            var card = temp.GetComponent<CardViewController>();
            card.Init(abilityCode);
        }

        public void InitToken(MapTokenType tokentType)
        {
            ObjectType = Type.Token;
            // First throws if ParentControll has no sprite for this token type. Tokens never call
            // CheckRelation.
            TokenImage.sprite = ParentControll.MapTokensSprite.First(x => x.Type == tokentType).TokenSprite;
            TokenImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Finds the list in ParentControll.HistoryObjectsList that holds this object and takes its
        /// second-to-last entry as the previous one. It turns on that entry's link, and shows the
        /// relation icon when both are units with different owners. For example, [unit of A, unit
        /// of B] seen from B lights A's link and B's icon.
        /// </summary>
        private void CheckRelation()
        {
            var mas = ParentControll.HistoryObjectsList.FirstOrDefault(x => x.Value.Contains(this)).Value;
            if (mas.Count > 1)
            {
                var previous = mas[mas.Count - 2];
                previous.RelationLink.SetActive(true);
                if (previous.ObjectType == Type.Unit && ObjectType == Type.Unit && !OwnerId.Equals(previous.OwnerId))
                {
                    RelationIcon.gameObject.SetActive(true);
                }
            }
        }
    }
}
