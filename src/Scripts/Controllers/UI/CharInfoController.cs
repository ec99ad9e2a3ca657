/*
 * Shows a detail panel for the unit on a map hex when the player right-clicks that hex or holds a
 * touch for more than 1.2 seconds. OnRightClick turns the screen position into a hex, and if a
 * unit stands there, OnUnitInfoShow fills the panel: stat pips, name, cards, abilities, active
 * buffs and the owner's kamon. It then activates the background. While the panel is open the game
 * state is BlockClick; Hide restores MyRound or EnemyRound depending on whose turn it is. The fill
 * methods set three flags that decide which separators appear, so cards and abilities must be
 * filled before buffs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI {
    /// <summary>
    /// The base ViewController supplies DynamycMap, WorldToHex and the OnRightClick hook that this
    /// class overrides.
    /// </summary>
    public class CharInfoController : ViewController {
        private Animator _animator;

        public GameObject LifeScroll;
        public GameObject DurScroll;
        public GameObject AgilityScroll;

        public RectTransform AbilityInfoRoot;
        public Transform EffectRoot;
        public Transform CardRoot;
        public Transform AbilityRoot;

        /// <summary>
        /// Height limit for the ability info block; once the block is taller than this, CheckHeight
        /// grows mainRoot by the excess.
        /// </summary>
        public float MacAbilityInfoHeight = 400f;

        /// <summary>
        /// Static handle assigned in Start, so it is null until this component has started.
        /// </summary>
        public static CharInfoController I;

        public Text Name;

        /// <summary>
        /// Unit currently on display; OnUnitInfoShow sets it before any fill method reads it.
        /// </summary>
        public Logic.LogicBushido.Data.Units.Unit _currentUnit;

        public GameObject LifeGO;
        public GameObject DurGO;
        public GameObject AgilityGO;
        public GameObject CardPrefab;
        public GameObject CardViewPrefab;
        public GameObject AbilityPrefab;
        public GameObject BuffDebufPrefab;
        public GameObject AbilityScroll;
        public GameObject CharInfoBackground;
        public GameObject Temp;

        public RectTransform KamonRoot;
        public GameObject KamonPrefab;
        private KamonController _kamonController;

        public GameObject SeparatorCard;
        public GameObject SeparatorAbilities;

        public RectTransform mainRoot;

        private GameAudioSourceController _closeWindowAudio;
        private GameAudioSourceController _openWindowAudio;

        public Image BlockArea;

        /// <summary>
        /// Each flag is true when the last refresh added at least one card, ability or buff row;
        /// together they choose which separators show.
        /// </summary>
        private bool _cardsInited;
        private bool _abilitiesInited;
        private bool _effectsInited;

        /// <summary>
        /// Height of mainRoot taken in Start; CheckHeight always sizes from this base, so repeated
        /// opens do not stack extra height.
        /// </summary>
        private float _originalControllSizeHeight;

        private void Start() {
            I = this;
            _animator = gameObject.GetComponent<Animator>();
            _originalControllSizeHeight = mainRoot.sizeDelta.y;
        }

        /// <summary>
        /// Time the current touch began; a touch counts as a long tap once it has lasted longer
        /// than longTapTimeOut seconds.
        /// </summary>
        private float beganTouchTime;
        private float longTapTimeOut = 1.2f;

        /// <summary>
        /// Long-press path into OnRightClick, reading only the first touch. For example, a touch
        /// that began at t=10.0 fires at t=11.3 because 1.3 &gt; 1.2. The call repeats on each
        /// later frame of that touch until IsCharInfoShow reports the panel open.
        /// </summary>
        private void Update() {
            if (Input.touchCount > 0) {
                var _touch = Input.GetTouch(0);
                if (_touch.phase == TouchPhase.Began) {
                   beganTouchTime = Time.time;
                }

                if (Time.time - beganTouchTime > longTapTimeOut && !IsCharInfoShow()) {
                    OnRightClick(_touch.position);
                }
            }
        }

        /// <summary>
        /// Reverses the open: BlockArea stops catching clicks, the state returns to the current
        /// side's round, blur is turned off and the background is hidden. The close sound plays
        /// only if an earlier open created it.
        /// </summary>
        public void Hide() {
            BlockArea.raycastTarget = false;

            if (GameState.Instance.CurrentRoom.IsMyTurn()) {
                GameState.Instance.State = GameState.States.MyRound;
            }
            else {
                GameState.Instance.State = GameState.States.EnemyRound;
            }

            if (_closeWindowAudio != null) {
                _closeWindowAudio.Play();
            }

            BlurController.Instance.EnableBlur(false);

            CharInfoBackground.SetActive(false);
        }

        /// <summary>
        /// Returns false when the background object is missing, so Update treats a missing panel as
        /// closed.
        /// </summary>
        public bool IsCharInfoShow() {
            if (CharInfoBackground == null) {
                return false;
            }
           return CharInfoBackground.activeSelf;
        }

        /// <summary>
        /// Does nothing during target selection. Each guard returns silently when there is no map,
        /// the position maps to no hex, or the hex is invalid. BlockClick is set after
        /// OnUnitInfoShow and so replaces the CharInfoShow state that method sets.
        /// </summary>
        protected override void OnRightClick(Vector3 position) {
            if (GameState.Instance.State == GameState.States.TargetSelect) {
                return;
            }
            if (DynamycMap == null) {
                return;
            }

            var hex = WorldToHex(position);
            if (hex == null) {
                return;
            }

            if (!MapStatic.IsHexValid(hex)) {
                return;
            }

            if (DynamycMap.IsUnitOnHex(hex)) {
                OnUnitInfoShow(DynamycMap.GetUnitOnHex(hex));
                GameState.Instance.State = GameState.States.BlockClick;
                BlockArea.raycastTarget = true;
            }
        }

        public void OnUnitInfoShow(Logic.LogicBushido.Data.Units.Unit unit) {
            BlurController.Instance.EnableBlur(true);
            // Both audio sources are added on the first open and reused on later ones.
            if (_closeWindowAudio == null) {
                _closeWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("close_win", AudioType.EffectOnce);
            }
            if (_openWindowAudio == null) {
                _openWindowAudio = gameObject.AddComponent<GameAudioSourceController>().Init("open_win", AudioType.EffectOnce);
            }
            if (_openWindowAudio != null) {
                _openWindowAudio.Play();
            }

            GameState.Instance.State = GameState.States.CharInfoShow;

            _currentUnit = unit;

            Helper.GetChildByName(gameObject, "CloseButton").GetComponent<Button>().onClick.AddListener(() => {
                Hide();
            });

            // Stats and name come first. Cards and abilities are filled before buffs because
            // SetBuffsAndDebuffs reads the flags SetCardsAndAbilities sets.
            setStats();
            Name.text = Helper.GetLocalizationString(_currentUnit.Name);

            SetCardsAndAbilities();
            SetBuffsAndDebuffs();
            // The height check runs one frame later, after layout has sized AbilityInfoRoot for
            // the new rows.
            StartCoroutine(CheckHeight());

            // The kamon view is created once and then re-initialised for each unit shown.
            if (_kamonController == null) {
                _kamonController = KamonController.Create(KamonRoot, KamonPrefab, true);
            }

            // The owner's player data is found by matching the dictionary key to the unit's
            // OwnerId. When nothing matches, the default pair is returned, and the null check
            // below skips it.
            var playerData = GameState.Instance.CurrentRoom.GetPlayerDatas.FirstOrDefault(x => x.Key == unit.OwnerId).Value;

            if (playerData != null && playerData.Kamon != null) {
                _kamonController.Init(playerData.Kamon);
            }

            CharInfoBackground.SetActive(true);
        }

        /// <summary>
        /// Example: base height 600, limit 400, ability root 550 tall gives mainRoot a height of
        /// 600 + 150 = 750. At 350 tall, mainRoot goes back to 600.
        /// </summary>
        IEnumerator CheckHeight() {
            yield return null;
            var size = AbilityInfoRoot.sizeDelta;

            if (size.y > MacAbilityInfoHeight) {
                // This adds to the saved base height, not to mainRoot's current height.
                mainRoot.sizeDelta = new Vector2(mainRoot.sizeDelta.x, _originalControllSizeHeight + (AbilityInfoRoot.sizeDelta.y - MacAbilityInfoHeight));
            }
            else {
                mainRoot.sizeDelta = new Vector2(mainRoot.sizeDelta.x, _originalControllSizeHeight);
            }
        }

        /// <summary>
        /// Each row shows one pip for each point of the room's base stat. Pips at or past the
        /// unit's current in-game value turn red. For example, base Agility 4 with current Agility
        /// 2 leaves pips 0 and 1 unchanged and turns pips 2 and 3 red.
        /// </summary>
        private void setStats() {
            Helper.DeleteAllChild(AgilityScroll);
            Helper.DeleteAllChild(DurScroll);
            Helper.DeleteAllChild(LifeScroll);

            for (int i = 0; i < GameState.Instance.CurrentRoom.GetStatForUnit(_currentUnit.UniqId, "Agility"); i++) {
                var go = Instantiate(AgilityGO);

                if (i >= _currentUnit.InGameStats["Agility"]) {
                    go.GetComponent<Image>().color = Color.red;
                }

                Helper.AddChildWithoutInstantiate(AgilityScroll, go);
            }

            // Toughness fills the Life row and Armor fills the Dur row.
            for (int i = 0; i < GameState.Instance.CurrentRoom.GetStatForUnit(_currentUnit.UniqId, "Toughness"); i++) {
                var go = Instantiate(LifeGO);

                if (i >= _currentUnit.InGameStats["Toughness"]) {
                    go.GetComponent<Image>().color = Color.red;
                }

                Helper.AddChildWithoutInstantiate(LifeScroll, go);
            }

            for (int i = 0; i < GameState.Instance.CurrentRoom.GetStatForUnit(_currentUnit.UniqId, "Armor"); i++) {
                var go = Instantiate(DurGO);

                if (i >= _currentUnit.InGameStats["Armor"]) {
                    go.GetComponent<Image>().color = Color.red;
                }

                Helper.AddChildWithoutInstantiate(DurScroll, go);
            }

            setCurrentStatCount();

            // Each armour part's colour key is looked up in the config and parsed from its hex
            // string, then used to tint that part of the unit render.
            var colors = GameState.Instance.CurrentRoom.GetUnitColors(_currentUnit.OwnerId);

            var color = Game.I.Config.GetColor(colors["ArmorBody"]);
            Color bodyColor = Helper.Parse(color.HexColor);
            color = Game.I.Config.GetColor(colors["ArmorHead"]);
            Color headColor = Helper.Parse(color.HexColor);
            color = Game.I.Config.GetColor(colors["ArmorLegs"]);
            Color legsColor = Helper.Parse(color.HexColor);
            var img = Helper.GetChildByName(gameObject, "UnitRenderer").GetComponent<ImageMaskColorChanger>();
            img.setImages(_currentUnit.UnitCode);
            img.setColors(bodyColor, headColor, legsColor);
        }

        /// <summary>
        /// Unlocked entries are listed first, followed by locked ones. Abilities for which
        /// IsAbilityViewIgnore holds are skipped and do not set _abilitiesInited. The card
        /// separator shows only when both lists got at least one row.
        /// </summary>
        private void SetCardsAndAbilities() {
            _cardsInited = false;
            _abilitiesInited = false;

            Helper.DeleteAllChild(CardRoot);

            var _availableCards = GameState.Instance.CurrentRoom.GetUnitCardIds(_currentUnit.UniqId);
            foreach (var card in _availableCards) {
                FillCardDescription(card);
                if (!_cardsInited) {
                    _cardsInited = true;
                }
            }

            // Locked cards are the unit's possible cards minus the available ones, kept in the
            // order of the possible list.
            var _unavailableCards = GameState.Instance.CurrentRoom.GetAllPossibleUnitCardIds(_currentUnit.UniqId).FindAll(x => !_availableCards.Contains(x));

            foreach (var card in _unavailableCards) {
                FillCardDescription(card, true);
                if (!_cardsInited) {
                    _cardsInited = true;
                }
            }

            Helper.DeleteAllChild(AbilityRoot);

            var _availableAbilities = GameState.Instance.CurrentRoom.GetUnitAbilities(_currentUnit.UniqId);

            foreach (var card in _availableAbilities) {
                if (AbilityFactory.IsAbilityViewIgnore(card)) {
                    continue;
                }
                FillAbilityDescription(AbilityFactory.GetAbility(card, null));
                if (!_abilitiesInited) {
                    _abilitiesInited = true;
                }
            }

            // Locked abilities are worked out the same way as locked cards: the possible abilities
            // minus the available ones.
            var _unavailableAbilities = GameState.Instance.CurrentRoom.GetAllPossibleUnitAbilities(_currentUnit.UniqId).FindAll(x => !_availableAbilities.Contains(x));

            foreach (var card in _unavailableAbilities) {
                if (AbilityFactory.IsAbilityViewIgnore(card)) {
                    continue;
                }
                FillAbilityDescription(AbilityFactory.GetAbility(card, null), true);
                if (!_abilitiesInited) {
                    _abilitiesInited = true;
                }
            }

            SeparatorCard.SetActive(_abilitiesInited && _cardsInited);
        }

        /// <summary>
        /// The unit is read again from the live map by UniqId, so the buffs listed are the map's
        /// current ones.
        /// </summary>
        private void SetBuffsAndDebuffs() {
            Helper.DeleteAllChild(EffectRoot);
            _effectsInited = false;
            foreach (var buff in GameState.Instance.DynamycMap.GetUnitByUniqId(_currentUnit.UniqId).BuffViewDatas) {
                FillBuffDebuffDescription(AbilityFactory.GetAbility(buff.AbilityType, null));
                if (!_effectsInited) {
                    _effectsInited = true;
                }
            }

            // The ability separator needs at least one buff and at least one card or ability row.
            SeparatorAbilities.SetActive(_effectsInited && (_cardsInited || _abilitiesInited));
        }

        /// <summary>
        /// The prefab holds both a locked and a normal state, and exactly one of them is active.
        /// For a locked ability, the level shown is the key of the matching UpgradeAbilityId entry
        /// in the unit config, plus one.
        /// </summary>
        private void FillAbilityDescription(Ability ability, bool locked = false) {
            GameObject go = Instantiate(AbilityPrefab);
            go.transform.SetParent(AbilityRoot, false);

            Helper.GetChildByName(go, "LockedState").SetActive(locked);
            Helper.GetChildByName(go, "NormalState").SetActive(!locked);

            if (!locked) {
                Text Name = Helper.GetChildByName(go, "Name").GetComponent<Text>();
                Text Description = Helper.GetChildByName(go, "Description").GetComponent<Text>();
                Name.text = Helper.GetLocalizationString(ability.GetNameCode());
                // The description goes through a coroutine that inserts inline icons, so its text
                // may appear after this method returns.
                StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(Description, Helper.GetLocalizationString(ability.GetDescriptionCode())));
            }
            else {
                Text LockedDescription = Helper.GetChildByName(go, "LockedDescription").GetComponent<Text>();
                LockedDescription.text = string.Format(Helper.GetLocalizationString("unit_need_be_level_to_unlock_skill"),
                    Game.I.Config.Units[_currentUnit.UnitCode].UpgradeAbilityId.FirstOrDefault(x => x.Value == ability.AbilityType).Key + 1);
            }
        }

        private void FillBuffDebuffDescription(Ability ability) {
            GameObject go = Instantiate(BuffDebufPrefab);

            // The icon sprite is looked up by the string form of the buff's view type.
            var viewType = BuffTypeFactory.GetBuffViewType(ability.AbilityType);

            var iconName = viewType.ToString();
            var icon = BushidoAssetManager.Instance.GetSprite(iconName);

            Helper.GetChildByName(go, "Icon").GetComponent<Image>().sprite = icon;

            // Passing false keeps the prefab's local layout values instead of its world position.
            go.transform.SetParent(EffectRoot, false);

            Text Name = Helper.GetChildByName(go, "Name").GetComponent<Text>();
            Text Description = Helper.GetChildByName(go, "Description").GetComponent<Text>();
            Name.text = Helper.GetLocalizationString(ability.GetNameCode());
            StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(Description, Helper.GetLocalizationString(ability.GetDescriptionCode())));
        }

        /// <summary>
        /// Unlocked cards get a full card view sized to their slot. Locked cards show only the
        /// unlock level, found in UpgradeCardsId in the same way as for abilities.
        /// </summary>
        private void FillCardDescription(string cardCode, bool locked = false) {
            var card = Game.I.Config.Cards[cardCode];
            GameObject go = Instantiate(CardPrefab);
            go.transform.SetParent(CardRoot, false);

            Helper.GetChildByName(go, "LockedContent").SetActive(locked);
            Helper.GetChildByName(go, "NormalContent").SetActive(!locked);

            if (!locked) {
                GameObject cardView = Instantiate(CardViewPrefab);
                RectTransform cardViewRoot = Helper.GetChildByName(go, "CardViewRoot").GetComponent<RectTransform>();
                cardView.transform.SetParent(cardViewRoot.transform, false);
                // Copying sizeDelta makes the card view fill CardViewRoot exactly.
                cardView.GetComponent<RectTransform>().sizeDelta = cardViewRoot.sizeDelta;
                cardView.GetComponent<CardViewController>().Init(cardCode);
                Text Name = Helper.GetChildByName(go, "Name").GetComponent<Text>();
                Text Description = Helper.GetChildByName(go, "MainDescription").GetComponent<Text>();
                Name.text = Helper.GetLocalizationString(card.GetNameCode());
                StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(Description, Helper.GetLocalizationString(card.GetDescriptionCode())));
            }
            else {
                Text LockedDescription = Helper.GetChildByName(go, "LockedDescription").GetComponent<Text>();
                LockedDescription.text = string.Format(Helper.GetLocalizationString("unit_need_be_level_to_unlock_skill"),
                    Game.I.Config.Units[_currentUnit.UnitCode].UpgradeCardsId.FirstOrDefault(x => x.Value == cardCode).Key + 1);
            }
        }

        /// <summary>
        /// The header numbers show current in-game values, while the pip counts follow the base
        /// stats.
        /// </summary>
        private void setCurrentStatCount() {
            var AgilityScrollTop = Helper.GetChildByName(gameObject, "AgilityScrollTop");
            var txt = Helper.GetChildByName(AgilityScrollTop, "Text").GetComponent<Text>();
            txt.text = _currentUnit.InGameStats["Agility"].ToString();

            var LifeScrollTop = Helper.GetChildByName(gameObject, "LifeScrollTop");
            var txt1 = Helper.GetChildByName(LifeScrollTop, "Text").GetComponent<Text>();
            txt1.text = _currentUnit.InGameStats["Toughness"].ToString();

            var DurScrollTop = Helper.GetChildByName(gameObject, "DurScrollTop");
            var txt2 = Helper.GetChildByName(DurScrollTop, "Text").GetComponent<Text>();
            txt2.text = _currentUnit.InGameStats["Armor"].ToString();
        }
    }
}
