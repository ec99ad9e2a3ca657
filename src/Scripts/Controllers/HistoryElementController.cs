/*
 * Builds one entry of the battle history list from a HistoryToShow record, plus a hover panel of
 * detail objects for the units, cards and tokens involved. Init sets the background by whether the
 * acting player is the local player and shows an attack indicator or hides it. It then fills one
 * header slot with the first match among map token, ability card, owner unit and target unit.
 * InitObjects walks the record and its Child chain, creating a BattleHistoryObjectController for
 * each shown item and grouping them in HistoryObjectsList by source record. The pointer handlers
 * open the panel on hover only when at least one object exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.MapTokens;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
    public class HistoryElementController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Looked up with First in Init, so IndicatorImages needs an entry for RangeAttack and for
        /// MeleeAttack, or the lookup throws.
        /// </summary>
        [Serializable]
        public struct IndicatorImage
        {
            public Logic.LogicBushido.Data.BattleHistoryElement.ObjectRelationType Type;
            public Sprite IndicatorSprite;
        }

        /// <summary>
        /// Init and the token branch look this table up with First, so every token type other than
        /// None that appears in history needs an entry here.
        /// </summary>
        [Serializable]
        public struct TokenSpriteIndicators
        {
            public MapTokenType Type;
            public Sprite TokenSprite;
        }

        public IndicatorImage[] IndicatorImages;
        public Image Indicator;
        public Image TokenImage;
        public TokenSpriteIndicators[] MapTokensSprite;
        public Image Background;
        public Sprite MyHistoryBack;
        public Sprite EnemyHistoryBack;
        public GameObject HistoryObjects;
        public Transform ObjectsRoot;
        public GameObject ObjectPrefab;
        /// <summary>
        /// The record being processed; InitObjects reassigns it to each Child in turn, so after
        /// Init it refers to the last record of the chain.
        /// </summary>
        HistoryToShow _historyElement;
        public Image UnitImage;
        public ImageMaskColorChanger UnitMask;
        public RectTransform CardRoot;
        public GameObject CardPrefab;

        /// <summary>
        /// Keyed by record instance, so Count is the number of records that produced at least one
        /// object, not the number of objects.
        /// </summary>
        public Dictionary<HistoryToShow, List<BattleHistoryObjectController>> HistoryObjectsList = new Dictionary<HistoryToShow, List<BattleHistoryObjectController>>();
        /// <summary>
        /// Filled during InitObjects from each record in the chain; a later record with a non-null
        /// Owner or Target overwrites the earlier value.
        /// </summary>
        public string OwnerId = string.Empty;
        public string TargetId = string.Empty;

        public void Init(HistoryToShow historyElement)
        {
            // Without a current room nothing is initialized and no objects are created, so the
            // hover handlers stay inactive.
            if (GameState.Instance.CurrentRoom == null)
                return;

            _historyElement = historyElement;
            
            var owner = string.Empty;

            // An empty Owner falls back to the room's SelectedUnit value; the result is compared
            // with MyId to pick the background.
            if (historyElement.Owner != string.Empty)
                owner = GameState.Instance.DynamycMap.GetUnitByUniqId(historyElement.Owner).OwnerId;
            else
                owner = GameState.Instance.CurrentRoom.SelectedUnit;

            switch (historyElement.RelationType)
            {
                case BattleHistoryElement.ObjectRelationType.RangeAttack:
                case BattleHistoryElement.ObjectRelationType.MeleeAttack:
                    Indicator.sprite = IndicatorImages.First(x => x.Type == historyElement.RelationType).IndicatorSprite;
                    break;
                default:
                    Indicator.gameObject.SetActive(false);
                    break;
            }

            Background.sprite = owner.Equals(GameState.Instance.MyId) ? MyHistoryBack : EnemyHistoryBack;

            // Only one header visual is shown, chosen in priority order: token, then a config card
            // whose ability matches (only for Ability or UseCard relations), then the owner unit,
            // then the target unit.
            if (historyElement.TokenType != MapTokenType.None)
            {
                TokenImage.sprite = MapTokensSprite.First(x => x.Type == historyElement.TokenType).TokenSprite;
                TokenImage.gameObject.SetActive(true);
            }
            else if ((historyElement.RelationType == BattleHistoryElement.ObjectRelationType.Ability || historyElement.RelationType == BattleHistoryElement.ObjectRelationType.UseCard)
                && historyElement.AbilityType != AbilityType.None && Game.I.Config.Cards.Any(x => x.Value.AbilityType == historyElement.AbilityType))
            {
                // The Any check above guarantees a match; if several cards share the ability type,
                // the first in dictionary enumeration order is used.
                var cardCode = Game.I.Config.Cards.FirstOrDefault(x => x.Value.AbilityType == historyElement.AbilityType).Key;
                InitCard(cardCode);
            }
            else if (historyElement.Owner != null && historyElement.Owner != string.Empty)
            {
                Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(historyElement.Owner);
                InitUnit(unit);
            }
            else if (historyElement.Target != null && historyElement.Target != string.Empty)
            {
                Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(historyElement.Target);
                InitUnit(unit);
            }

            InitObjects();
        }

        private void InitCard(string cardCode)
        {
            var card = Instantiate(CardPrefab);
            // SetParent with false keeps local values, then the card is sized to CardRoot and
            // centred on it.
            card.transform.SetParent(CardRoot, false);
            card.GetComponent<RectTransform>().sizeDelta = CardRoot.sizeDelta;
            card.transform.localPosition = Vector3.zero;
            var cardController = card.GetComponent<CardViewController>();
            cardController.Init(cardCode);
            CardRoot.gameObject.SetActive(true);
        }

        private void InitUnit(Unit initiatorUnit)
        {
            // Sprite keys are built from the unit code with an "mm_" prefix; the mask sprite adds
            // an "m" suffix to the same key.
            UnitImage.sprite = BushidoAssetManager.Instance.GetSprite("mm_" + initiatorUnit.UnitCode);
            UnitMask.MaskSprite = BushidoAssetManager.Instance.GetSprite("mm_" + initiatorUnit.UnitCode + "m");
            // The colors map is keyed by armor part name and holds keys into the config Paints
            // table; each paint's hex color is parsed and given to the mask as its three channels.
            var colors = GameState.Instance.CurrentRoom.GetUnitColors(initiatorUnit.OwnerId);
            var armorBodyColor = Scripts.Tools.Helper.Parse(Game.I.Config.Paints[colors["ArmorBody"]].HexColor);
            var armorHeadColor = Scripts.Tools.Helper.Parse(Game.I.Config.Paints[colors["ArmorHead"]].HexColor);
            var ammorLegsColor = Scripts.Tools.Helper.Parse(Game.I.Config.Paints[colors["ArmorLegs"]].HexColor);
            UnitMask.setColors(armorBodyColor, armorHeadColor, ammorLegsColor);
            UnitImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Creation order sets the order under ObjectsRoot: token or card, owner, target, other
        /// units that rolled dice, other units with Armor or Toughness changes, then the same for
        /// each Child record.
        /// </summary>
        void InitObjects()
        {
            var cardObject = false;

            if (_historyElement.TokenType != MapTokenType.None)
            {
                CreateObjectHistory().InitToken(_historyElement.TokenType);
            }
            else if (_historyElement.AbilityType != AbilityType.None && Game.I.Config.Cards.Any(x => x.Value.AbilityType == _historyElement.AbilityType))
            {
                CreateObjectHistory().InitCard(_historyElement.AbilityType);
                // True when the matching card is not a unit card; the owner condition below then
                // depends on whether the owner rolled dice or there is no target.
                cardObject = !Game.I.Config.Cards.First(x => x.Value.AbilityType == _historyElement.AbilityType).Value.IsUnitCard;
            }

            if (_historyElement.Owner != null)
                OwnerId = _historyElement.Owner;

            if (_historyElement.Target != null)
                TargetId = _historyElement.Target;

            // The owner object is created when Owner is non-empty and either no non-unit card was
            // found or the owner rolled dice; with a non-unit card and no target it is created as
            // well.
            if (_historyElement.Owner != string.Empty && _historyElement != null && (!cardObject || _historyElement.UnitDices.ContainsKey(_historyElement.Owner))
                || cardObject && (_historyElement.Target == null || _historyElement.Target == string.Empty))
            {
                // The stats variant is used when the unit rolled dice or had an Armor or Toughness
                // change; otherwise a plain unit object is made.
                if (_historyElement.UnitDices.ContainsKey(_historyElement.Owner) || ContainsArmorAndToughness(_historyElement.Owner))
                    CreateObjectHistory().InitUnitWithStats(_historyElement.Owner, _historyElement);
                else
                    CreateObjectHistory().InitUnit(_historyElement.Owner);
            }

            if (_historyElement.Target != string.Empty && _historyElement.Target != null)
            {                     
                if (_historyElement.UnitDices.ContainsKey(_historyElement.Target) || ContainsArmorAndToughness(_historyElement.Target))
                    CreateObjectHistory().InitUnitWithStats(_historyElement.Target, _historyElement);
                else
                    CreateObjectHistory().InitUnit(_historyElement.Target);
            }

            foreach (var unitId in _historyElement.UnitDices.Keys)
            {
                // Owner and target were already given objects above, so they are skipped to avoid
                // duplicates.
                if (_historyElement.Owner != null && _historyElement.Owner.Equals(unitId)
                    || _historyElement.Target != null && _historyElement.Target.Equals(unitId))
                    continue;

                CreateObjectHistory().InitUnitWithStats(unitId, _historyElement);
            }

            foreach (var unitId in _historyElement.UnitStatChanges.Keys)
            {
                // Only units with Armor or Toughness changes get an object here, and not those
                // already shown as owner, target or dice unit.
                if (!ContainsArmorAndToughness(unitId)
                    || _historyElement.Owner != null && _historyElement.Owner.Equals(unitId)
                    || _historyElement.Target != null && _historyElement.Target.Equals(unitId)
                    || _historyElement.UnitDices.Any(x => x.Key.Equals(unitId)))
                    continue;

                CreateObjectHistory().InitUnitWithStats(unitId, _historyElement);
            }

            if (_historyElement.Child != null)
            {
                // Recursion moves _historyElement to the child, so CreateObjectHistory files the
                // child's objects under the child record; depth equals chain length.
                _historyElement = _historyElement.Child;
                InitObjects();
            }
        }

        private bool ContainsArmorAndToughness(string unitId)
        {
           // Key match is exact and case-sensitive; a unit with only other stat changes returns
           // false.
           return  _historyElement.UnitStatChanges.ContainsKey(unitId) && _historyElement.UnitStatChanges[unitId].Any(x => x.Key.Equals("Armor") || x.Key.Equals("Toughness"));
        }

        /// <summary>
        /// Each call instantiates a fresh prefab under ObjectsRoot, gives it a back reference and
        /// registers it under the current _historyElement, which must already be set.
        /// </summary>
        BattleHistoryObjectController CreateObjectHistory()
        {
            var newObject = Instantiate(ObjectPrefab);
            newObject.transform.SetParent(ObjectsRoot, false);
            var objectControl = newObject.GetComponent<BattleHistoryObjectController>();
            objectControl.ParentControll = this;

            if (!HistoryObjectsList.ContainsKey(_historyElement))
            {
                HistoryObjectsList.Add(_historyElement, new List<BattleHistoryObjectController>());
            }
            HistoryObjectsList[_historyElement].Add(objectControl);

            return objectControl;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (HistoryObjectsList.Count == 0)
                return;

            HistoryObjects.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (HistoryObjectsList.Count == 0)
                return;

            HistoryObjects.SetActive(false);
        }
    }
}
