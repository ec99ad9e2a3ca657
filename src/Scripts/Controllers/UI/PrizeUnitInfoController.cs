/*
 * Shows one player unit's name, top stats, card list and ability text, and enlarges any card under
 * the mouse. InitCard reads the unit from the player's army by its unique id and drives
 * FillCardGrid and FillAbilityInfo. Each frame, Update raycasts the UI at the mouse position. It
 * creates one enlarged card copy when a card is hovered and destroys it once no card is under the
 * pointer.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Scripts.Tools;
using DG.Tweening.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controllers.UI
{
    public class PrizeUnitInfoController : MonoBehaviour
    {
        public Text UnitNameText;
        public Text ToughnessCountText;
        public Text ArmourCountText;
        public Text AgilityCountText;
        public Text AbilityText;
        public GameObject UnitCardPrefab;
        public Transform CardsRoot;
        /// <summary>
        /// Pointer data and the hit list are reused every frame for the UI raycast.
        /// </summary>
        PointerEventData _pe;
        List <RaycastResult> _hits;
        /// <summary>
        /// The enlarged card copy, or null when none is shown.
        /// </summary>
        GameObject _isCardShow = null;

        public void Awake()
        {
            _hits = new List<RaycastResult>();
            _pe = new PointerEventData(EventSystem.current);
        }

        public void InitCard(string uniqId)
        {
             // The unit code from the player's army entry selects the unit's configuration data.
             var unitCode = Game.I.Me.Army.PlayerUnits[uniqId].UnitCode;
            var unitStaticData = Game.I.Config.Units[unitCode];

            UnitNameText.text = Helper.GetLocalizationString(unitStaticData.Name);
            // Each stat field shows the value GetMaxStatForUnit returns for that stat name.
            ToughnessCountText.text =  Game.I.Me.GetMaxStatForUnit(uniqId , "Toughness").ToString();
            ArmourCountText.text = Game.I.Me.GetMaxStatForUnit(uniqId, "Armor").ToString();
            AgilityCountText.text = Game.I.Me.GetMaxStatForUnit(uniqId, "Agility").ToString();

            
            FillCardGrid(uniqId);
            FillAbilityInfo(uniqId);
        }


        public void FillCardGrid(string uniqId)
        {
            // Old card views are removed first so repeated calls do not stack cards.
            Helper.DeleteAllChild(CardsRoot.gameObject);
            var cardsForUnit = Game.I.Me.GetAllUnitCards( uniqId );

            foreach ( var card in cardsForUnit )
            {
                // One prefab instance per card, initialized with that card before it is placed in
                // the grid.
                GameObject go = Instantiate(UnitCardPrefab);
                CardViewController cardController = go.GetComponent<CardViewController>();
                cardController.Init( card );
                go.transform.SetParent(CardsRoot, false);
            }
        }  

        public void FillAbilityInfo(string uniqId)
        {
            var abilities = Game.I.Me.GetAllUnitAbilities(uniqId); 
            string text = string.Empty;
            foreach(var ability in abilities)
            {
                
                // Abilities marked as ignored for display are skipped. Each other ability adds one
                // line: the localized name in bold, then the localized description.
                string DescriptionCodeTypeId = Ability.GetDescriptionCodeByType(ability);
                string NameCodeByType = Ability.GetNameCodeByType(ability);
                if (!AbilityFactory.IsAbilityViewIgnore(ability))
                    text += "<b>" + Helper.GetLocalizationString(NameCodeByType) + "</b> " + Helper.GetLocalizationString(DescriptionCodeTypeId) + "\n";
            }

            // The text goes through InlineTextIcons rather than straight into AbilityText.
            InlineTextIcons.Instance.SetTextWithIconsOnInactive(AbilityText, text);
        }

        void Update()
        {
            _pe.position = Input.mousePosition;
            EventSystem.current.RaycastAll(_pe, _hits);

            // Hovered cards are recognized by the name Unity gives instantiated objects,
            // "CardView(Clone)". While an enlarged card exists, no new one is created.
            if (_isCardShow == null)
            {
                foreach (var go in _hits)
                {
                    if (go.gameObject.name.Equals("CardView(Clone)"))
                    {
                        ShowCard(go.gameObject);
                    }
                }
            }

            if (_isCardShow != null)
            {
                // The enlarged card is destroyed once no hit carries that name. ShowCard renames
                // it "BigCard", so hovering the enlarged card alone does not keep it open.
                if ((_hits.All(x => x.gameObject.name.Equals("CardView(Clone)") == false)))
                {
                    Destroy(_isCardShow);
                    _isCardShow = null;
                }
            }
        }

        /// <summary>
        /// Destroys an open enlarged card when the component is disabled.
        /// </summary>
        void OnDisable()
        {
            if (_isCardShow != null)
            {
                Destroy(_isCardShow);
                _isCardShow = null;
            }
        }

        void ShowCard(GameObject objet)
        {
            _isCardShow = Instantiate(UnitCardPrefab);
            // The copy shows the same card code as the hovered card.
            _isCardShow.GetComponent<CardViewController>().Init(objet.GetComponent <CardViewController>().GetCardCode());
            _isCardShow.transform.SetParent(transform, false);
            // Placed at the hovered card's world position under this object, at 0.8 scale, with
            // the name "BigCard".
            _isCardShow.transform.position = objet.transform.position;
            _isCardShow.name = "BigCard";
            _isCardShow.transform.localScale = new Vector3( 0.8f , 0.8f, 0.8f );
        }
    }
}
