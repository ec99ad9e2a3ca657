/*
 * Fills one entry of the lobby unit list with a unit's name, stats, level ring, warpoint cost,
 * card slots and ability rows, and keeps its warband state in step with LobbyController. There are
 * two modes: InitCard shows a unit the player owns, looked up by its unique id, and
 * InitCardByUnitCode shows a unit straight from config as a crafting preview with a quality button
 * that cycles. Awake builds two card slots and two locked-card placeholders under CardsRoot, and
 * both modes reuse them. Description text is written by a coroutine one frame later while the
 * object is active, or at once while it is inactive. The _abilityInited and _cardInited flags let
 * OnEnable redo a fill whose text never got written.
 */
using System.Collections;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;
using LogicBushido = Assets.Logic.LogicBushido;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class LobbyUnitInfoController : MonoBehaviour
    {
        public GameObject Unit;
		public GameObject UnitCraft;
        public Text UnitNameText;
        public Text ToughnessCountText;
        public Text ArmourCountText;
        public Text AgilityCountText;

        public Text LevelText;
        public Text DustCostText;

        public Image ClassIconImage;

        public Image NewImage;

        public UICircleProgress Progress;

        public GameObject CardElementPrefab;
        public GameObject CardElementTextPrefab;
        public GameObject CantUseGameObject;
        public GameObject CanUseGameObject;
        public Text CantUseText;
        public GameObject AddedGameObject;
        public Text WarpointCostText;

        public GameObject UnitCardPrefab;
        public Transform CardsRoot;

        public Transform AbilityGrid;
        public GameObject AbilityTextPrefab;

        public Button SellUnitButton;

		public Button ChangeQuality;
		public Image ChangeQualityIcon;
		public Sprite LockActive;
		public Sprite LockAbility;

        public string UniqId;
        public string UnitCode;

        /// <summary>
        /// Two card slots built in Awake and reused by both card fills, so those fills never show
        /// more than two cards.
        /// </summary>
        private LobbyCardController[] _lobbycards = new LobbyCardController[2];
        /// <summary>
        /// Two locked-card placeholders, filled only by FillCardGrid for owned units that still
        /// have cards to unlock.
        /// </summary>
        private LobbyUnitNotAvailableAbilityController[] _lobbyemptycards = new LobbyUnitNotAvailableAbilityController[2];
        /// <summary>
        /// These are set only when InitDescription or InitDescriptionNC actually writes text, and
        /// OnEnable refills only while they are false.
        /// </summary>
        private bool _abilityInited = false;
        private bool _cardInited = false;

        /// <summary>
        /// Writing the public field directly skips the NewImage update that the IsNew setter
        /// performs.
        /// </summary>
        public bool _isNew;
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                NewImage.gameObject.SetActive(_isNew);
            }
        }
        private bool _cantUse;
        public bool CantUse
        {
            get { return _cantUse; }
            set
            {
                _cantUse = value;
                // The Unit object may lack a UnitDragController, so every drag update checks for
                // null first.
                var drag = Unit.GetComponent<UnitDragController>();
                if (drag != null)
                {
                    drag.EnableDrag = CantUse;
                }
                CantUseGameObject.SetActive(_cantUse);
            }
        }

        /// <summary>
        /// Both pools must exist before any Fill method runs, because those methods index the
        /// arrays directly.
        /// </summary>
        private void Awake()
        {
            InitCardCach();
            InitEmptyCardCach();
        }

        /// <summary>
        /// Each slot is a CardElementPrefab container holding a card view and a text child named
        /// "TextFieldToFind", which the Fill methods later find by that name.
        /// </summary>
        private void InitCardCach()
        {
            for (var i = 0; i < 2; i++)
            {
                var gameObject = Instantiate(CardElementPrefab);
                var textfield = Instantiate(CardElementTextPrefab);
                textfield.name = "TextFieldToFind";

                var unitCardGameObject = Instantiate(UnitCardPrefab);
                var controller = unitCardGameObject.AddComponent<LobbyCardController>();
                controller.CardViewPrefab = UnitCardPrefab;
                // These card views show a tooltip but cannot be dragged out of the info panel.
                controller.ShowToolTip = true;
				controller.EnableDrag = false;

                var elem = unitCardGameObject.AddComponent<LayoutElement>();
                elem.preferredWidth = 65;

                // The card controller's parent is the container, so the Fill methods show or hide
                // a whole slot through transform.parent.
                unitCardGameObject.transform.SetParent(gameObject.transform, false);
                textfield.transform.SetParent(gameObject.transform, false);

                gameObject.transform.SetParent(CardsRoot, false);

                _lobbycards[i] = controller;
            }
        }

        /// <summary>
        /// The nesting matches the card slots: the controller sits on an inner object whose parent
        /// is the CardElementPrefab container, so transform.parent again reaches the whole slot.
        /// </summary>
        private void InitEmptyCardCach()
        {
            for (var i = 0; i < 2; i++)
            {
                // The object starts with no parent and is moved into the container further down.
                var gameObject = new GameObject();
                var unitCardGameObject = Instantiate(CardElementPrefab);
                var textfield = Instantiate(CardElementTextPrefab);
                textfield.name = "TextFieldToFind";

				gameObject.AddComponent<Image>().sprite = LockActive;
                var controller = gameObject.AddComponent<LobbyUnitNotAvailableAbilityController>();
                // Hovering a placeholder shows the tooltip type used for abilities that are not
                // available yet.
                gameObject.AddComponent<TooltipTarget>().TooltipType = TooltipType.DONT_AVAILABLE_UNIT_ABILITY;

                var elem = gameObject.AddComponent<LayoutElement>();
                elem.preferredWidth = 65;

                gameObject.transform.SetParent(unitCardGameObject.transform, false);
                textfield.transform.SetParent(unitCardGameObject.transform, false);

                unitCardGameObject.transform.SetParent(CardsRoot, false);

                _lobbyemptycards[i] = controller;
            }
        }

        /// <summary>
        /// True while this unit is in the warband selection, and the setter refreshes the drag
        /// state and status markers to match.
        /// </summary>
        private bool _enabled;
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                var drag = Unit.GetComponent<UnitDragController>();
                if (drag != null)
                {
                    drag.EnableDrag = !_enabled;
                }
                // Once added, the "added" badge shows, both availability markers hide, and the
                // drag controller is told the unit is in the warband.
                if (_enabled)
                {
                    if (drag != null)
                    {
                        drag.EnableDrag = false;
                        drag.InWarband = true;
                    }
                    AddedGameObject.SetActive(true);
                    CantUseGameObject.SetActive(false);
                    CanUseGameObject.SetActive(false);
                }
                else
                {
                    // The first check fails when the remaining warpoints are fewer than the unit's
                    // tier, e.g. 2 warpoints and tier 3 gives true; the second is true when every
                    // unit slot is taken.
                    var cantUse = LobbyController.I.Warpoints < LogicBushido.Data.Game.I.Config.Units[UnitCode].Tier;
                    var cantUse1 = LobbyController.I.SelectedUnits.Count == LobbyController.I.UnitSlots.Count;

                    // When slots are full the slots message wins, even if warpoints are short as
                    // well; otherwise the warpoints message is used.
                    CantUseText.text = !cantUse1 ? Helper.GetLocalizationString("lobby_list_status_nowp").ToUpper() : Helper.GetLocalizationString("lobby_list_status_noslots").ToUpper();
                    AddedGameObject.SetActive(false);
                    if (drag != null)
                    {
                        // Dragging follows only the warpoint check, so a unit stays draggable
                        // while the slots are full.
                        drag.EnableDrag = !cantUse;
                        drag.NotWarpoints = cantUse;
                    }
                    // Either failed check shows the "can't use" marker, and only when both pass
                    // does the "can use" marker show.
                    CantUseGameObject.SetActive(cantUse || cantUse1);
                    CanUseGameObject.SetActive(!cantUse && !cantUse1);
                }
            }
        }

        /// <summary>
        /// Needs the owned unit in PlayerUnits and LobbyController.I to be ready, since Enabled
        /// reads its selection. Stats come from per-unit player values rather than the config
        /// values used in crafting mode.
        /// </summary>
        public void InitCard(string uniqId)
        {
            UniqId = uniqId;
            UnitCode = LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].UnitCode;
            var unit = LogicBushido.Data.Game.I.Config.Units[UnitCode];

            UnitNameText.text = Helper.GetLocalizationString(unit.Name);
            IsNew = LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].Viewed == false;
            Enabled = LobbyController.I.SelectedUnits.Any(x => x.UniqId.Equals(uniqId));

            ToughnessCountText.text = LogicBushido.Data.Game.I.Me.GetStatForUnit(uniqId, "Toughness").ToString();
            ArmourCountText.text = LogicBushido.Data.Game.I.Me.GetStatForUnit(uniqId, "Armor").ToString();
            AgilityCountText.text = LogicBushido.Data.Game.I.Me.GetStatForUnit(uniqId, "Agility").ToString();

            // Clearing first stops repeated InitCard calls from stacking sell handlers on the
            // button.
            SellUnitButton.onClick.RemoveAllListeners();
            SellUnitButton.onClick.AddListener(() =>
            {
                // Adds up the tiers of every other owned unit. If that total is below the player's
                // Warpoints, the sale is refused: tiers 2 and 3 give 5, and with 6 warpoints the
                // refusal window opens. Otherwise the sell confirmation window loads.
                int sumWarpoints = 0;
                LogicBushido.Data.Game.I.Me.Army.PlayerUnits.Where(x => !x.Key.Equals(UniqId)).Select(x => x.Value.UnitCode)
                    .ToList().ForEach(x => sumWarpoints += LogicBushido.Data.Game.I.Config.Units[x].Tier);

                if (sumWarpoints < LogicBushido.Data.Game.I.Me.Warpoints)
                {
                    WindowController.I.Show(Helper.GetLocalizationString("notification_wnd_cant_sell_unit_title"),
                        Helper.GetLocalizationString("notification_wnd_cant_sell_unit_msg"), null);
                }
                else
                {
                    WindowManager.Instance.Load(WindowManager.WindowName.SellConfirmation, null);
                    SellConfirmationController.Instance.Show(GameItem.Type.UNIT, uniqId);
                }
            });

            WarpointCostText.text = unit.Tier.ToString();
            
            // The sprite name joins the lowercased quality with the one-based level, e.g. quality
            // Rare at stored level 2 gives "icon_rare_3".
            var upgrIcon = Helper.GetChildByName(gameObject, "UpgradeIcon");
            upgrIcon.GetComponent<Image>().sprite = BushidoAssetManager.Instance.GetSprite("icon_" + LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].Quality.ToString().ToLower() +
                                                                                           "_" + (LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].Level + 1));
            LevelText.text = (LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].Level + 1).ToString();

            // Unlike the property setters, this assumes the Unit object carries a
            // UnitDragController.
            Unit.GetComponent<UnitDragController>().Init(uniqId);

            // The ring colour comes from the config colour list, indexed by the quality's integer
            // value.
            Progress.ProgressImage.color =
                    Helper.Parse(LogicBushido.Data.Game.I.Config.UnitQualityColors[(int)
                                                                LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].
                                                                Quality]);
            // With animation off, the ring jumps straight to its value.
            Progress.UseAnimation = false;
            SetupProgress(uniqId, UnitCode, LogicBushido.Data.Game.I.Me.Army.PlayerUnits[uniqId].Level);

            FillCardGrid();
            FillAbilityInfo();
        }

        /// <summary>
        /// Fills the ring with the share of experience earned inside the current level. When the
        /// stored level equals the quality's integer value, the ring stays full at 1/1. Otherwise,
        /// with thresholds of 100 at level 1 and 250 at level 2 and 160 experience, the ring shows
        /// (160−100)/(250−100) = 0.4. modExp adds extra experience on top.
        /// </summary>
        public void SetupProgress(string unitId, string unitCode, int level, int modExp = 0)
        {
            int haveExp = 1;
            int toNextLevelExp = 1;
            if (LogicBushido.Data.Game.I.Me.Army.PlayerUnits[unitId].Level !=
                (int) LogicBushido.Data.Game.I.Me.Army.PlayerUnits[unitId].Quality)
            {
                // First throws if the tier's table has no entry for this level or the next one.
                var currLevelExp =
                    LogicBushido.Data.Game.I.Config.UnitLevelingInfo[LogicBushido.Data.Game.I.Config.Units[unitCode].Tier]
                        .ExpNeedForLevel.First(x => x.Key == level)
                        .Value;

                haveExp = LogicBushido.Data.Game.I.Me.Army.PlayerUnits[unitId].Experience - currLevelExp + modExp;

                toNextLevelExp =
                    LogicBushido.Data.Game.I.Config.UnitLevelingInfo[LogicBushido.Data.Game.I.Config.Units[unitCode].Tier]
                        .ExpNeedForLevel.First(x => x.Key == level + 1)
                        .Value -
                    LogicBushido.Data.Game.I.Config.UnitLevelingInfo[LogicBushido.Data.Game.I.Config.Units[unitCode].Tier]
                        .ExpNeedForLevel.First(x => x.Key == level)
                        .Value;
            }

            // The float cast keeps the division from being truncated to an integer.
            Progress.Progress = (float)haveExp/toNextLevelExp;
        }

        /// <summary>
        /// Crafting preview for a config unit. OnEnable picks the by-code fills only while UniqId
        /// is empty, and this method does not change UniqId.
        /// </summary>
        public void InitCardByUnitCode(string unitCode)
        {
            UnitCode = unitCode;
            var unit = LogicBushido.Data.Game.I.Config.Units[UnitCode];

            UnitNameText.text = Helper.GetLocalizationString(unit.Name);
            IsNew = false;
            // Running the Enabled setter still queries LobbyController, and both markers are then
            // hidden again further down.
            Enabled = false;

			ToughnessCountText.text = LogicBushido.Data.Game.I.Config.Units[UnitCode].Stats["Toughness"].ToString();
			ArmourCountText.text = LogicBushido.Data.Game.I.Config.Units[UnitCode].Stats["Armor"].ToString();
			AgilityCountText.text = LogicBushido.Data.Game.I.Config.Units[UnitCode].Stats["Agility"].ToString();

			SellUnitButton.gameObject.SetActive(false);

			ChangeQuality.transform.parent.gameObject.SetActive(true);

			// The button first shows the Legend icon and cost, and its first press switches to
			// Common through SetQuality.
			ChangeQualityIcon.sprite = BushidoAssetManager.Instance.GetSprite(string.Format("icon_{0}_{1}", Quality.Legend.ToString().ToLower(), 6));
			ChangeQuality.onClick.RemoveAllListeners();
			ChangeQuality.onClick.AddListener(() => { SetQuality(LogicBushido.Data.Units.Quality.Common); });

            CanUseGameObject.SetActive(false);
            CantUseGameObject.SetActive(false);

            Progress.gameObject.SetActive(false);

            WarpointCostText.text = unit.Tier.ToString();

            var upgrIcon = Helper.GetChildByName(gameObject, "UpgradeIcon");
            upgrIcon.SetActive(false);

			ClassIconImage.sprite = BushidoAssetManager.Instance.GetSprite(unit.UnitClass.ToString());

			DustCostText.text = LogicBushido.Data.Game.I.Config.UnitCraftPrice [unit.Tier] [Quality.Legend].ToString ();
			LevelText.gameObject.SetActive (false);

			// The draggable unit view gives way to the craft view for this mode.
			Unit.SetActive (false);
			UnitCraft.SetActive (true);
			UnitCraft.GetComponent<CraftUnitController> ().Init (UnitCode, 5);

            FillCardGridByCode();
            FillAbilityInfoByCode();
        }

		/// <summary>
		/// Each press rebinds the button to the next quality, so repeated presses cycle through
		/// every quality. The icon, the dust cost from UnitCraftPrice by tier and quality, and the
		/// craft view are all updated to match.
		/// </summary>
		private void SetQuality(LogicBushido.Data.Units.Quality quality)
		{
			ChangeQuality.gameObject.SetActive (true);

			ChangeQualityIcon.sprite = BushidoAssetManager.Instance.GetSprite(string.Format("icon_{0}_{1}", quality.ToString().ToLower(), (int)quality + 1));
			ChangeQuality.onClick.RemoveAllListeners();
			ChangeQuality.onClick.AddListener(() => { SetQuality(GetNextQuality(quality)); });

			DustCostText.text = LogicBushido.Data.Game.I.Config.UnitCraftPrice [LogicBushido.Data.Game.I.Config.Units [UnitCode].Tier] [quality].ToString();

			UnitCraft.GetComponent<CraftUnitController> ().ChangeQuality (quality);
		}

		/// <summary>
		/// Legend wraps back to Common, and any other quality steps to the next enum value, which
		/// relies on the values from Common to Legend being consecutive integers.
		/// </summary>
		private Quality GetNextQuality(Quality current)
		{
			if (current == Quality.Legend) {
				return Quality.Common;
			}
			return (Quality)((int)current + 1);   
		}

        /// <summary>
        /// Retries fills whose text was never written, for example when the object went inactive
        /// before the one-frame coroutine ran. Refilling abilities for an owned unit needs both
        /// UniqId and UnitCode, and an owned unit takes precedence over a config one for cards.
        /// </summary>
        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(UniqId) && !string.IsNullOrEmpty(UnitCode) && !_abilityInited)
            {
                FillAbilityInfo();
            }
            else if (string.IsNullOrEmpty(UniqId) && !string.IsNullOrEmpty(UnitCode) && !_abilityInited)
            {
                FillAbilityInfoByCode();
            }

            if (!_cardInited)
            {
                if (!string.IsNullOrEmpty(UniqId))
                {
                    FillCardGrid();
                }
                else if (!string.IsNullOrEmpty(UnitCode))
                {
                    FillCardGridByCode();
                }
            }
        }

        /// <summary>
        /// Takes card ids from config, fills slots in order up to two and hides the rest. All
        /// locked placeholders are hidden because the preview has no locked cards.
        /// </summary>
        public void FillCardGridByCode()
        {
            var unitCards = LogicBushido.Data.Game.I.Config.GetUnitCardIds(UnitCode);

            for (int i = 0; i < _lobbycards.Length; i++)
            {
                if (unitCards.Count > i)
                {
                    _lobbycards[i].transform.parent.gameObject.SetActive(true);
                    _lobbycards[i].CardCode = unitCards[i];

                    var textField = _lobbycards[i].transform.parent.gameObject.GetChildByName("TextFieldToFind").GetComponent<Text>();

                    // Clears children left by a previous fill before the text is written again.
                    textField.transform.DeleteAllChild();

                    // An active object defers the text by one frame through the coroutine, while
                    // an inactive one gets it written at once.
                    if (gameObject.activeInHierarchy)
                    {
                        StartCoroutine(InitDescription(textField, Helper.GetLocalizationString(LogicBushido.Data.Game.I.Config.Cards[unitCards[i]].GetDescriptionCode()), false));
                    }
                    else
                    {
                        InitDescriptionNC(textField, Helper.GetLocalizationString(LogicBushido.Data.Game.I.Config.Cards[unitCards[i]].GetDescriptionCode()), true);
                    }
                }
                else
                {
                    _lobbycards[i].transform.parent.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < _lobbyemptycards.Length; i++)
            {
                _lobbyemptycards[i].transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlocked cards fill the card slots. Cards the unit has but has not unlocked yet fill up
        /// to two locked placeholders, each labelled with the level that unlocks it.
        /// </summary>
        public void FillCardGrid()
        {
            var unitCards = LogicBushido.Data.Game.I.Me.GetUnitCardIds(UniqId);

            for (int i = 0; i < _lobbycards.Length; i++)
            {
                if (unitCards.Count > i)
                {
                    _lobbycards[i].transform.parent.gameObject.SetActive(true);
                    _lobbycards[i].CardCode = unitCards[i];
                    var t = _lobbycards[i].transform.parent.gameObject.GetChildByName("TextFieldToFind").GetComponent<Text>();
                    t.transform.DeleteAllChild();
                    if (gameObject.activeInHierarchy)
                    {
                        StartCoroutine(InitDescription(t, Helper.GetLocalizationString(LogicBushido.Data.Game.I.Config.Cards[unitCards[i]].GetDescriptionCode()), false));
                    }
                    else
                    {
                        InitDescriptionNC(t, Helper.GetLocalizationString(LogicBushido.Data.Game.I.Config.Cards[unitCards[i]].GetDescriptionCode()), true);
                    }
                }
                else
                {
                    _lobbycards[i].transform.parent.gameObject.SetActive(false);
                }
            }

            var blockedCard = LogicBushido.Data.Game.I.Me.GetAllUnitCards(UniqId);

            // Removes every entry that matches any unlocked id, leaving only the locked cards.
            blockedCard.RemoveAll(x => unitCards.Any(y => x.Equals(y)));
            for (int i = 0; i < _lobbyemptycards.Length; i++)
            {
                if (blockedCard.Count > i)
                {
                    _lobbyemptycards[i].transform.parent.gameObject.SetActive(true);
                    // The number shown is the key of the UpgradeCardsId entry whose value is this
                    // card, plus one, and the same value fills the localized message below.
                    _lobbyemptycards[i].Init(LogicBushido.Data.Game.I.Config.Units[UnitCode].UpgradeCardsId.FirstOrDefault(x => x.Value == blockedCard[i]).Key + 1);

                    var textField = _lobbyemptycards[i].transform.parent.gameObject.GetChildByName("TextFieldToFind").GetComponent<Text>();
                    textField.transform.DeleteAllChild();
                    string desc = string.Format(Helper.GetLocalizationString("tooltip_dont_available_ability"),
                        LogicBushido.Data.Game.I.Config.Units[UnitCode].UpgradeCardsId.FirstOrDefault(x => x.Value == blockedCard[i]).Key + 1);
                    textField.GetComponent<Text>().text = desc;
                }
                else
                {
                    _lobbyemptycards[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Rebuilds the ability grid from config, adding one row per ability unless it is marked to
        /// be ignored for view.
        /// </summary>
        public void FillAbilityInfoByCode()
        {
            AbilityGrid.gameObject.DeleteAllChild();

            var abilities = LogicBushido.Data.Game.I.Config.GetUnitAbilities(UnitCode);

            foreach (var ability in abilities)
            {
                var descriptionCode = Ability.GetDescriptionCodeByType(ability);
                var nameCode = Ability.GetNameCodeByType(ability);
                if (AbilityFactory.IsAbilityViewIgnore(ability)) continue;

                GameObject newText = Instantiate(AbilityTextPrefab);
                newText.transform.SetParent(AbilityGrid, false);
                Text txt = newText.GetComponent<Text>();
                // Each row is the bold name, a space, the description and a line break.
                var needToSetText = "<b>" + Helper.GetLocalizationString(nameCode) + "</b> " + Helper.GetLocalizationString(descriptionCode) + "\n";
                // This checks the new row itself, so a row under an inactive grid is written at
                // once rather than by the coroutine.
                if (txt.gameObject.activeInHierarchy)
                {
                    StartCoroutine(InitDescription(txt, needToSetText, true));
                }
                else
                {                   
                    InitDescriptionNC(txt, needToSetText, true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid in two passes: unlocked abilities with name and description, then
        /// every other ability of the unit as a bold unlock message.
        /// </summary>
        public void FillAbilityInfo()
        {
            AbilityGrid.gameObject.DeleteAllChild();
            var abilities = LogicBushido.Data.Game.I.Me.GetUnitAbilities(UniqId);
            foreach (var ability in abilities)
            {
                var descriptionCode = Ability.GetDescriptionCodeByType(ability);
                var nameCode = Ability.GetNameCodeByType(ability);
                if (AbilityFactory.IsAbilityViewIgnore(ability))
                    continue;

                if (gameObject.activeInHierarchy)
                {
                    GameObject newText = Instantiate(AbilityTextPrefab);
                    newText.transform.SetParent(AbilityGrid, false);
                    Text txt = newText.GetComponent<Text>();
                    var needToSetText = "<b>" + Helper.GetLocalizationString(nameCode) + "</b> " + Helper.GetLocalizationString(descriptionCode) + "\n";
                    StartCoroutine(InitDescription(txt, needToSetText, true));
                }
                else
                {
                    GameObject newText = Instantiate(AbilityTextPrefab);
                    newText.transform.SetParent(AbilityGrid, false);
                    Text txt = newText.GetComponent<Text>();
                    var needToSetText = "<b>" + Helper.GetLocalizationString(nameCode) + "</b> " + Helper.GetLocalizationString(descriptionCode) + "\n";
                    InitDescriptionNC(txt, needToSetText, true);      
                }
                
            }

            // Locked rows are written as plain text without inline icons and never set
            // _abilityInited.
            var allAbilities = LogicBushido.Data.Game.I.Me.GetAllUnitAbilities(UniqId);
            foreach (var ability in allAbilities)
            {
                if (abilities.Contains(ability) || AbilityFactory.IsAbilityViewIgnore(ability))
                    continue;

                GameObject newText = Instantiate(AbilityTextPrefab);
                newText.transform.SetParent(AbilityGrid, false);
                Text txt = newText.GetComponent<Text>();
                // The level in the message is the UpgradeAbilityId key whose value is this
                // ability, plus one.
                var needToSetText = "<b>" +
                                    string.Format(Helper.GetLocalizationString("tooltip_dont_available_ability"),
                                        LogicBushido.Data.Game.I.Config.Units[UnitCode].UpgradeAbilityId.FirstOrDefault(x => x.Value == ability).Key + 1) + "</b> \n";
                txt.text = needToSetText;
            }
        }

        /// <summary>
        /// Toggles the unit in or out of the warband. Removing takes it out of both warband and
        /// deck. Adding needs the tier to be at most the remaining warpoints (tier 3 with 3
        /// warpoints is allowed) and a free unit slot; otherwise the warpoints are highlighted or
        /// nothing happens.
        /// </summary>
        public void OnClick()
        {
            var tier = LogicBushido.Data.Game.I.Config.Units[UnitCode].Tier;
            if (Enabled)
            {
                LobbyController.I.DeleteUnitFromWarband(UniqId);
                LobbyController.I.DeleteUnitFromDeck(UniqId);

                Enabled = false;
            }
            else
            {
                if (tier > LobbyController.I.Warpoints)
                {
                    LobbyController.I.HighLightWarpoints();
                }
                else if (LobbyController.I.UnitCount < LobbyController.I.MaxUnitSlotCount)
                {
                    var newPosition = LobbyController.I.AddUnitOnDeck(UniqId);
                    // A result of −1 from AddUnitOnDeck means no position was given, so the
                    // warband and Enabled are left unchanged.
                    if (newPosition != -1)
                    {
                        LobbyController.I.AddUnitToWarband(new WarbandUnit{ UniqId = UniqId, Position = newPosition });
                        Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Waits one frame and writes the text only if the field still exists and is active. If
        /// not, the matching flag stays false, so OnEnable can fill again later.
        /// </summary>
        private IEnumerator InitDescription(Text textField, string text, bool isAbility)
        {
            yield return null;
            // Unity's overloaded null check also treats a destroyed Text as null here.
            if (textField != null && textField.gameObject.activeInHierarchy)
            {
                InlineTextIcons.Instance.SetTextWithIconsOnInactive(textField, text, new Vector2(0, -2));
                if (isAbility)
                {
                    _abilityInited = true;
                }
                else
                {
                    _cardInited = true;
                }
            }
        }

        /// <summary>
        /// Writes at once without waiting, and sets the same flags as the coroutine, for fields
        /// that are not active in the hierarchy.
        /// </summary>
        private void InitDescriptionNC(Text textField, string text, bool isAbility)
        {
            if (textField != null)
            {
                InlineTextIcons.Instance.SetTextWithIconsOnInactive(textField, text, new Vector2(0, -2));
                if (isAbility)
                {
                    _abilityInited = true;
                }
                else
                {
                    _cardInited = true;
                }
            }
        }
    }
}
