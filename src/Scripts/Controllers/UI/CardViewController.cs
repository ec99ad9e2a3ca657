/*
 * Fills a card view from the game config entry for a card code. Init sets the back, name, cost,
 * type label, quality badge, target badge and cover art. It then adds inline icons to the
 * description, either one frame later in a coroutine when the object is active or at once through
 * the inactive path. Assigning the quality and target properties swaps sprites and upper-case
 * localized labels as a side effect. The stored code is reused by ReInit and UpdateCost, and by
 * OnEnable, which retries a description that never got its icons. Exceptions inside Init are
 * logged, not rethrown.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
    public class CardViewController : MonoBehaviour
    {
        public RectTransform CardsRoot;
        public GameObject Holder;
        public Image Back;
        public Image Cover;
        public Text CardName;
        public Text Description;
        public Text Moral;
        public GameObject Enable;
        public GameObject Shadow;
        public CanvasGroup CrossCanvasGroup;
        public Sprite UnitCardBack;
        public Sprite OrderCardBack;
        public Sprite UnitCardCoverNoImage;
        public Sprite OrderCardCoverNoImage;
        public CanvasGroup CanvasGroup;
        public GameObject CanUse;
        public GameObject CantUse;

        [Header("Card Quality")]
        public Image QualityImage;
        public Text OrderText;
        public Text CardAbilityText;
        public Text QualityTypeText;
        public Sprite CommonQualitySprite;
        public Sprite RareQualitySprite;
        public Sprite EpicQualitySprite;
        public Sprite LegendaryQualitySprite;
        public Sprite UnitAbiltiySprite;


        [Header("Card Target")]
        public Image TargetBackImage;
        public Image TargetIconImage;
        public Text TargetText;

        public Sprite AllTargetBackSprite;
        public Sprite EnemyTargetBackSprite;
        public Sprite AliesTargetBackSprite;

        public Sprite AllTargetIconSprite;
        public Sprite EnemyTargetIconSprite;
        public Sprite AllEnemyTargetIconSprite;
	    public Sprite AliesTargetIconSprite;
        public Sprite AllAliesTargetIconSprite;
        public Sprite MoralIconTarget;
        public Sprite CardsIconTarget;
        public Sprite AllCardsIconTarget;
        public Sprite CurrentIconTarget;
        public GameObject CrossRoot;

        private Image _rootImage;
        private bool _blockRootClick;

        /// <summary>
        /// Setting this toggles raycastTarget on this object's Image, so blocking means
        /// raycastTarget false. The Image is looked up on first use and cached; if none exists,
        /// only the flag is stored.
        /// </summary>
        public bool BlockRootClick
        {
            get { return _blockRootClick; }
            set
            {
                _blockRootClick = value;
                if (_rootImage == null)
                    _rootImage = gameObject.GetComponent<Image>();
                if (_rootImage != null)
                    _rootImage.raycastTarget = !_blockRootClick;
            }
        }

        /// <summary>
        /// Stays empty until Init gets a code present in the config; a later unknown code keeps the
        /// previous value.
        /// </summary>
        private string _cardCode = string.Empty; // card code
        private Quality _cardQuality;
        /// <summary>
        /// Each of the four handled qualities sets the badge sprite and rarity label together; any
        /// other value is stored but leaves the previous sprite and text in place.
        /// </summary>
        public Quality CardQuality
        {
            get { return _cardQuality; }
            set
            {
                _cardQuality = value;
                switch (_cardQuality)
                {
                    case Quality.Common:
                        QualityImage.sprite = CommonQualitySprite;
                        QualityTypeText.text = Helper.GetLocalizationString("order_rarity_common").ToUpper();
                        break;
                    case Quality.Rare:
                        QualityImage.sprite = RareQualitySprite;
                        QualityTypeText.text = Helper.GetLocalizationString("order_rarity_rare").ToUpper();
                        break;
                    case Quality.Epic:
                        QualityImage.sprite = EpicQualitySprite;
                        QualityTypeText.text = Helper.GetLocalizationString("order_rarity_epic").ToUpper();
                        break;
                    case Quality.Legend:
                        QualityImage.sprite = LegendaryQualitySprite;
                        QualityTypeText.text = Helper.GetLocalizationString("order_rarity_legendary").ToUpper();
                        break;
                }
            }
        }

        private CardTargetVisualType _visualTarget;
        /// <summary>
        /// Each case picks a background, an icon and a label. Backgrounds are shared: Enemy and
        /// AllEnemy use the enemy back, All and AllCards the all back, and the rest the allies
        /// back. An unhandled value keeps the previous visuals.
        /// </summary>
        public CardTargetVisualType VisualTarget
        {
            get { return _visualTarget; }
            set
            {
                _visualTarget = value;
                switch (_visualTarget)
                {
                    case CardTargetVisualType.All:
                        TargetBackImage.sprite = AllTargetBackSprite;
                        TargetIconImage.sprite = AllTargetIconSprite;
                        TargetText.text = Helper.GetLocalizationString("order_target_all").ToUpper();
                        break;
                    case CardTargetVisualType.Enemy:
                        TargetBackImage.sprite = EnemyTargetBackSprite;
                        TargetIconImage.sprite = EnemyTargetIconSprite;
                        TargetText.text = Helper.GetLocalizationString("order_target_enemy").ToUpper();
                        break;
                    case CardTargetVisualType.AllEnemy:
                        TargetBackImage.sprite = EnemyTargetBackSprite;
                        TargetIconImage.sprite = AllEnemyTargetIconSprite;
                        TargetText.text = Helper.GetLocalizationString("order_target_all_enemy").ToUpper();
                        break;
                    case CardTargetVisualType.Alies:
                        TargetBackImage.sprite = AliesTargetBackSprite;
                        TargetIconImage.sprite = AliesTargetIconSprite;
                        TargetText.text = Helper.GetLocalizationString("order_target_allies").ToUpper();
                        break;
                    case CardTargetVisualType.AllAlies:
                        TargetBackImage.sprite = AliesTargetBackSprite;
                        TargetIconImage.sprite = AllAliesTargetIconSprite;
                        TargetText.text = Helper.GetLocalizationString("order_target_all_allies").ToUpper();
                        break;
                    case CardTargetVisualType.Moral:
                        TargetBackImage.sprite = AliesTargetBackSprite;
                        TargetIconImage.sprite = MoralIconTarget;
                        TargetText.text = Helper.GetLocalizationString("order_target_moral").ToUpper();
                        break;
                    case CardTargetVisualType.Cards:
                        TargetBackImage.sprite = AliesTargetBackSprite;
                        TargetIconImage.sprite = CardsIconTarget;
                        TargetText.text = Helper.GetLocalizationString("order_target_allies_cards").ToUpper();
                        break;
                    case CardTargetVisualType.AllCards:
                        TargetBackImage.sprite = AllTargetBackSprite;
                        TargetIconImage.sprite = AllCardsIconTarget;
                        TargetText.text = Helper.GetLocalizationString("order_target_all_cards").ToUpper();
                        break;
                    case CardTargetVisualType.Current:
                        TargetBackImage.sprite = AliesTargetBackSprite;
                        TargetIconImage.sprite = CurrentIconTarget;
                        TargetText.text = Helper.GetLocalizationString("order_target_current").ToUpper();
                        break;
                }
            }
        }

        /// <summary>
        /// Becomes true only once the icon text has been applied, which lets OnEnable retry when
        /// Init's delayed coroutine found the object inactive.
        /// </summary>
        private bool _descriptionInited;

        private void OnEnable()
        {
            // Needs a stored code, so a view that was never initialised does nothing here.
            if (_cardCode != string.Empty && !_descriptionInited)
                StartCoroutine("InitDescription");
        }

        public void Init(string code)
        {
            try
            {
                // An unknown code returns before anything is changed, leaving the view and the
                // stored code as they were.
                if (!Game.I.Config.Cards.ContainsKey(code))
                    return;

                _cardCode = code;
                CardStatic card = Game.I.Config.Cards[code];

                Back.sprite = card.IsUnitCard ? UnitCardBack : OrderCardBack;
                CardName.text = Helper.GetLocalizationString(card.GetNameCode());
                // Clears the description object's children, then shows the plain localized text
                // until the inline-icon pass below rewrites it.
                Helper.DeleteAllChild(Description.gameObject);
                Description.text = Helper.GetLocalizationString(card.GetDescriptionCode());

                // Unity cannot start coroutines on inactive objects, so inactive views use the
                // synchronous inactive path instead.
                if (gameObject.activeInHierarchy)
                    StartCoroutine(InitDescription());
                else
                    InitDescriptionNotActive();
                Moral.text = card.CostToPlay.ToString();
                // Only the label for this card kind is written. The SetActive calls below show
                // CardAbilityText for units, and OrderText plus the rarity label for orders.
                if (card.IsUnitCard)
                    CardAbilityText.text = Helper.GetLocalizationString("card_type_unit").ToUpper();
                else
                    OrderText.text = Helper.GetLocalizationString("card_type_order").ToUpper();

                QualityTypeText.gameObject.SetActive(!card.IsUnitCard);
                OrderText.gameObject.SetActive(!card.IsUnitCard);
                CardAbilityText.gameObject.SetActive(card.IsUnitCard);

                // Unit cards put the fixed unit-ability sprite in the quality slot without
                // touching CardQuality. Order cards go through the CardQuality setter, which also
                // writes the rarity text.
                if (card.IsUnitCard)
                    QualityImage.sprite = UnitAbiltiySprite;
                else
                    CardQuality = card.Quality;

                VisualTarget = card.VisualTarget;

                // Art is looked up with a prefix by kind, e.g. ImageName "x" becomes "img_x" for a
                // unit and "order_x" for an order.
                var sprite = card.IsUnitCard
                    ? BushidoAssetManager.Instance.GetSprite("img_" + card.ImageName)
                    : BushidoAssetManager.Instance.GetSprite("order_" + card.ImageName);

                // A null lookup falls back to the no-image cover of the matching kind.
                Cover.sprite = sprite != null
                    ? sprite
                    : (card.IsUnitCard ? UnitCardCoverNoImage : OrderCardCoverNoImage);
            }
            catch (Exception exception)
            {
                // Anything thrown above is logged and swallowed, so fields set before the failure
                // keep their new values.
                GameState.Instance.Logger.LogException(exception.ToString());
            }
        }

        public void ReInit()
        {
            // Refreshes every field from the current config entry for the stored code.
            Init(_cardCode);
        }

        public string GetCardCode()
        {
            return _cardCode;
        }

        private IEnumerator InitDescription()
        {
            // Waits one frame, then checks again that the object is still active and the code
            // still known. If either check fails, the flag stays false and OnEnable can try again
            // later.
            yield return null;
            if (gameObject.activeInHierarchy && Game.I.Config.Cards.ContainsKey(_cardCode))
            {
                var cardInfo = Game.I.Config.Cards[_cardCode];
                StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(
                    Description,
                    Helper.GetLocalizationString(cardInfo.GetDescriptionCode()),
                    new Vector3(6, -2),
                    null));
                _descriptionInited = true;
            }
        }

        /// <summary>
        /// Synchronous counterpart of InitDescription for objects not active in the hierarchy,
        /// using the inactive variant of the inline-icon call with the same offset.
        /// </summary>
        private void InitDescriptionNotActive()
        {
            if (!gameObject.activeInHierarchy && Game.I.Config.Cards.ContainsKey(_cardCode))
            {
                var cardInfo = Game.I.Config.Cards[_cardCode];
                InlineTextIcons.Instance.SetTextWithIconsOnInactive(
                    Description,
                    Helper.GetLocalizationString(cardInfo.GetDescriptionCode()),
                    new Vector3(6, -2));
                _descriptionInited = true;
            }
        }

        public void UpdateCost()
        {
            // Requires a code stored by a successful Init, because it indexes the config directly,
            // without Init's ContainsKey check or try/catch.
            Moral.text = Game.I.Config.Cards[_cardCode].CostToPlay.ToString();
        }

        public void SetCanUse(bool canUse)
        {
            // Tints the card back with the parsed cb2929 colour when the card cannot be used and
            // restores white otherwise. The CanUse and CantUse objects are not changed here.
            Back.color = !canUse ? Helper.Parse("cb2929") : Color.white;
        }

        public void SetShadow(bool shadow)
        {
            // Only toggles the shadow object; no other visual state depends on it in this class.
            Shadow.SetActive(shadow);
        }
    }
}
