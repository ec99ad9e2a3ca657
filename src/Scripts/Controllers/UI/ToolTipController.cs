/*
 * Shows one shared tooltip at a screen point. The tooltip is either a localized text string or,
 * when TooltipPrefabs has an entry for the type, an instantiated prefab whose
 * TooltipContentController handles its own content. Show stores the request in _type and _data.
 * For text, it gets the string from GetTooltipText and starts ShowTooltip, which waits for layout,
 * measures the text and calls AnimateShow. AnimateShow places Root with GetTooltipPosition, tweens
 * its width open, then fades in the text or the prefab content. Hide undoes all of this so the
 * next Show starts from a collapsed, transparent, empty tooltip.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using Assets.Scripts.Controllers.UI.Campaign;
using System.Linq;
using System.Collections;

namespace Assets.Scripts.Controllers.UI
{
	public class ToolTipController : MonoBehaviour
    {
		/// <summary>
		/// The canvas RectTransform size divided by the screen size gives the ratio
		/// GetTooltipPosition uses to convert tooltip sizes into screen pixels.
		/// </summary>
		public Canvas CurrentCanvas;
		/// <summary>
		/// Screen-pixel offsets added to the anchor for each placement; only the y of the top
		/// offset is read, and the left x is subtracted, so a larger value moves the tooltip
		/// further left.
		/// </summary>
		public Vector2 TopPostionOffset = new Vector2 (0, 0);
		public Vector2 RightPositionOffset = new Vector2(34, -20);
		public Vector2 LeftPositionOffset = new Vector2(20, -20);
		/// <summary>
		/// Measured text wider than this makes ShowTooltip enable LayoutText with this preferred
		/// width, so the text wraps instead of growing.
		/// </summary>
		public float MaxWidth = 600;
		public RectTransform Root;
		public RectTransform ContentRoot;
		public CanvasGroup TooltipGroup;
		public LayoutElement LayoutText;
		public Text TooltipText;
		/// <summary>
		/// Lower bound applied to the measured width and height in ShowTooltip.
		/// </summary>
		public Vector2 MinSize;
		/// <summary>
		/// Padding per side; TooltipContentController.Show adds it twice to its Root size before
		/// calling AnimateShow.
		/// </summary>
		public Vector2 PrefabOffset = new Vector2(40, 27);
        /// <summary>
        /// Pairs a tooltip type with the prefab used instead of text; Show takes the first entry
        /// whose type matches.
        /// </summary>
        [Serializable]
        public struct TooltipPrefab
        {
            public TooltipType Type;
            public GameObject Prefab;
        }
		[Header("Animation Duration")]
		public float DurationFade = 0.1f;
		public float DurationScroll = 0.3f;
		/// <summary>
		/// Data passed to Show; GetTooltipText reads it for CAMPAIGN_LOCATION, UNIT_UPGRADE_AB and
		/// WARBAND.
		/// </summary>
		private object _data;
		/// <summary>
		/// Set by Show and cleared by Hide; ShowTooltip checks it after waiting frames, so a
		/// tooltip hidden in the meantime is never animated open.
		/// </summary>
		private bool _isActive;
		/// <summary>
		/// Prefab instance created by Show and destroyed by Hide; AnimateShow's completion calls
		/// ShowContent on it.
		/// </summary>
		private GameObject _tooltipGOPrefab;
        private TooltipType _type;
        private enum TooltipPostion
        {
			Top,
            Left,
			Right
        }
        /// <summary>
        /// Set in Awake; TooltipTarget and TooltipContentController reach the controller through
        /// it, and a later Awake replaces it.
        /// </summary>
        public static ToolTipController Instance { get; private set; }
        public TooltipPrefab[] TooltipPrefabs;

		private void Awake()
		{
		    Instance = this;
		}

        /// <summary>
        /// anchor is a screen position, for example the mouse position from TooltipTarget. Any
        /// exception is logged and not rethrown, so a bad tooltip leaves the state partly set
        /// rather than stopping the caller.
        /// </summary>
        public void Show (TooltipType type, GameObject target, Vector2 anchor, object Data = null)
	    {
                try
                {
                    // Stored before branching because GetTooltipText reads _data and the
                    // AnimateShow completion reads _type.
                    _type = type;
                    _isActive = true;
                    _data = Data;
                    if (TooltipPrefabs.Any(x => x.Type == type))
                    {
                        var prefab = TooltipPrefabs.First(x => x.Type == type);
                        // Clears any leftover text so only the prefab shows.
                        TooltipText.text = string.Empty;
                        _tooltipGOPrefab = Instantiate(prefab.Prefab);
                        // worldPositionStays false keeps the prefab's own layout values relative
                        // to Root rather than its world placement.
                        _tooltipGOPrefab.transform.SetParent(Root, false);
                        var rectRoot = _tooltipGOPrefab.GetComponent<RectTransform>();
                        rectRoot.anchoredPosition = Vector2.zero;
                        // The prefab path ends here. Sizing and animation are left to the content
                        // controller, which calls AnimateShow through its Show.
                        _tooltipGOPrefab.GetComponent<TooltipContentController>().InitControll(anchor, Data);
                        return;
                    }
                        
		        var tooltipText = GetTooltipText (type, target);
		        // An empty string means this type has no text; nothing is shown.
		        if (tooltipText == string.Empty)
		            return;
		        TooltipText.text = tooltipText;
		        // A coroutine is needed because the Text rect only reflects the new string after a
		        // frame of layout.
		        StartCoroutine (ShowTooltip (anchor));
            }catch (Exception ex)
            {
                GameState.Instance.Logger.LogException(ex.ToString());
            }
	    }

        /// <summary>
        /// Maps each type to a localized string. Most cases use a fixed key; some format live
        /// player or lobby values, or use the target or _data. Unknown types log and return an
        /// empty string, which Show treats as no tooltip.
        /// </summary>
        private string GetTooltipText (TooltipType type, GameObject target)
		{
			OneEmotionController emotion;
			switch (type)
			{
				case TooltipType.ARMOUR:
					return Helper.GetLocalizationString("loc_tooltip_armour_description");
                case TooltipType.TOUGHNESS:
					return Helper.GetLocalizationString("tooltip_toughness_description");
			    case TooltipType.AGILITY:
					return Helper.GetLocalizationString("tooltip_agility_description");
			    case TooltipType.WARBAND_UNIT:
					return Helper.GetLocalizationString("tooltip_warband_unit_description");
			    case TooltipType.WARBAND_CARDS:
					return Helper.GetLocalizationString("tooltip_warband_cards_description");
			    case TooltipType.WARBAND_PAINTS:
					return Helper.GetLocalizationString("tooltip_warband_paints_description");
			    case TooltipType.PLAYER_PROFILE:
					return Helper.GetLocalizationString("tooltip_player_profile");
			    case TooltipType.BUSTER:
			        return Helper.GetLocalizationString("tooltip_buster_description");
					case TooltipType.FEEDBACK:
						return Helper.GetLocalizationString ("tooltip_feedback");
					case TooltipType.SETTINGS:
						return Helper.GetLocalizationString ("tooltip_settings");
					case TooltipType.DAILY_QUESTS:
						return Helper.GetLocalizationString ("tooltip_daily_quest");
					case TooltipType.TUTORIAL:
						return Helper.GetLocalizationString ("tooltip_tutorial");
					case TooltipType.COINS:
					    // Two lines: the coin line formatted with the player's coin count, then a
					    // fixed description.
					    return string.Format(Helper.GetLocalizationString("tooltip_coins"), Game.I.Me.Coins) + "\n" + Helper.GetLocalizationString("tooltip_coins_description");
					case TooltipType.DONT_AVAILABLE_UNIT_ABILITY:
						var s = target.GetComponent<LobbyUnitNotAvailableAbilityController>();
						// A target without the controller gets level -1 in the text.
						var level = s == null ? -1 : s.LevelAvailable;
						return string.Format (Helper.GetLocalizationString ("tooltip_dont_available_ability"), level);
					case TooltipType.UNIT_LEVEL_INFO:
						// The unit is found through the LobbyUnitInfoController above the target
						// and looked up by its UniqId.
						var root = target.GetComponentInParent<LobbyUnitInfoController> ();
						var unit = Game.I.Me.Army.PlayerUnits[root.UniqId];
						// Level and quality are shown 1-based, and the quality also selects a
						// colour from QualityTextColors. Experience is clamped to the amount
						// needed: 120 of 100 shows as 100/100.
						return string.Format (Helper.GetLocalizationString ("tooltip_warband_unit_level_info"), Game.I.Me.Army.PlayerUnits [root.UniqId].Level + 1, (int)Game.I.Me.Army.PlayerUnits[root.UniqId].Quality + 1, Game.I.Config.QualityTextColors[(Int32)Game.I.Me.Army.PlayerUnits[root.UniqId].Quality],
							Helper.GetStringUnitRarity (Game.I.Me.Army.PlayerUnits [root.UniqId]), unit.ExpOnCurrentLevel <= unit.ExpNeedForNextLevel ? unit.ExpOnCurrentLevel : unit.ExpNeedForNextLevel, unit.ExpNeedForNextLevel);
					case TooltipType.WARPOINT_PER_WARBAND:
						return Helper.GetLocalizationString ("tooltip_warpoints_per_warband");
					case TooltipType.UNITS_PER_WARBAND:
						return Helper.GetLocalizationString ("tooltip_units_per_warband");
					case TooltipType.CARDS_PER_WARBAND:
						return Helper.GetLocalizationString ("tooltip_cards_per_warband");
					case TooltipType.UNIT_SLOT_LOCK:
						return Helper.GetLocalizationString ("tooltip_unit_slot_lock");
                    case TooltipType.BOOSTER_UNIT:
                        return Helper.GetLocalizationString("tooltip_shop_miniatures");
		            case TooltipType.BOOSTER_CARD:
                        return Helper.GetLocalizationString("tooltip_shop_cards");
                    case TooltipType.BOOSTER_CAMPAIGN:
                        return Helper.GetLocalizationString("tooltip_shop_scenarios");
					case TooltipType.PLAYER_RANK:
						return Helper.GetLocalizationString ("tooltip_rank_description");
					case TooltipType.WARBAND_SELECTION:
						return Helper.GetLocalizationString ("tooltip_warband_selection");
					case TooltipType.WARPOINT_QUANTITY:
						// The lobby's current count comes first, then the player's total.
						return string.Format (Helper.GetLocalizationString ("tooltip_warpoint_quantity"), LobbyController.I.Warpoints, Game.I.Me.Warpoints);
					case TooltipType.CARDS_QUANTITY:
						return string.Format (Helper.GetLocalizationString ("tooltip_cards_quantity"), LobbyController.I.CardsCount, Game.I.Me.CardsCount);
					case TooltipType.SORT_ABC:
						return Helper.GetLocalizationString ("tooltip_unit_sort_abc");
					case TooltipType.SORT_RARITY:
						return Helper.GetLocalizationString ("tooltip_unit_sort_rarity");
					case TooltipType.SORT_WP:
						return Helper.GetLocalizationString ("tooltip_unit_sort_wp");
				    case TooltipType.CAMPAIGN_YOU:
				        return Helper.GetLocalizationString("tooltip_campaign_you");
				    case TooltipType.CAMPAIGN_LOCATION:
				        if (_data == null)
						    return string.Empty;
                        // Here _data is itself a localization key, not a value to insert.
                        return string.Format(Helper.GetLocalizationString((string)_data));
					case TooltipType.REMOVE_ALL_UNITS:
						return Helper.GetLocalizationString ("tooltip_remove_all");
					case TooltipType.UNIT_UPGRADE_AR:
						return Helper.GetLocalizationString ("tooltip_unit_upgrade_ar");
						case TooltipType.UNIT_UPGRADE_AG:
						return Helper.GetLocalizationString ("tooltip_unit_upgrade_ag");
					case TooltipType.UNIT_UPGRADE_TH:
						return Helper.GetLocalizationString ("tooltip_unit_upgrade_th");
					case TooltipType.UNIT_UPGRADE_AB:
					    if (_data == null)
					        return string.Empty;
						// _data is the ability's name key; it is localized, then inserted into the
						// upgrade text.
						var abilityName = Helper.GetLocalizationString((string)_data);
						return string.Format(Helper.GetLocalizationString("tooltip_unit_upgrade_ab"), abilityName);
					case TooltipType.PLAY_BUTTON_NORMAL:
						return Helper.GetLocalizationString ("tooltip_play_button_normal");
					case TooltipType.PLAY_BUTTON_TRAIN:
						return Helper.GetLocalizationString ("tooltip_play_button_train");
					case TooltipType.PLAYER_EXPERIENCE:
						// Shows current experience and what remains: a level needing 500 with 320
						// earned gives 320 and 180.
						return string.Format(Helper.GetLocalizationString("tooltip_player_experience"), Game.I.Me.Experience, Game.I.Config.Account.GetLevelInfo(Game.I.Me.Level).Experience - Game.I.Me.Experience);
					case TooltipType.CHEST_REWARD_EXPERIENCE:
						return Helper.GetLocalizationString ("tooltip_chest_reward_exp");
					case TooltipType.CHEST_REWARD_COINS:
						return Helper.GetLocalizationString ("tooltip_chest_reward_coins");
					case TooltipType.CHEST_REWARD_KAMON:
						return Helper.GetLocalizationString ("tooltip_chest_reward_kamon");
					case TooltipType.CHEST_REWARD_PAINT:
						return Helper.GetLocalizationString ("tooltip_chest_reward_paint");
					case TooltipType.DUELS:
						return Helper.GetLocalizationString ("tooltip_duels");
					case TooltipType.MORAL:
						return Helper.GetLocalizationString ("tooltip_morale");
					case TooltipType.CARDS_IN_DECK:
						return Helper.GetLocalizationString ("tooltip_cards_deck");
					case TooltipType.TIMELINE:
						return Helper.GetLocalizationString ("tooltip_timeline");
					case TooltipType.TIMELINE_ACTIVE_UNIT:
						return Helper.GetLocalizationString ("tooltip_active_unit");
					case TooltipType.GAME_DELAY:
						return Helper.GetLocalizationString ("tooltip_delay");
				    case TooltipType.END_TURN:
				   		return Helper.GetLocalizationString("tooltip_endturn");
				    case TooltipType.EMOTION:
						// The text key comes from the emotion of the OneEmotionController above
						// the target.
						emotion = target.GetComponentInParent<OneEmotionController>();
						return Helper.GetLocalizationString(emotion.Emotion.TooltipCode);
					case TooltipType.TIMELINE_ENDROUND:
						return Helper.GetLocalizationString ("tooltip_timeline_end_round");
					case TooltipType.SELL_EXTRA_CARDS:
						return Helper.GetLocalizationString ("tooltip_sell_extra_cards");
					case TooltipType.MAX_CARD_COUNT_IN_HAND:
						return Helper.GetLocalizationString ("tooltip_number_cards_hand");
				    case TooltipType.REPLACE_QUEST:
                        return Helper.GetLocalizationString("tooltip_replace_quest");
                    case TooltipType.WARPOINTS:
                        return Helper.GetLocalizationString("loc_warpoints");
					case TooltipType.CRAFT:
						return Helper.GetLocalizationString ("tooltip_craft");
                    case TooltipType.DUST:
				        return Helper.GetLocalizationString("tooltip_dust");
					case TooltipType.CRAFT_RARITY:
						return Helper.GetLocalizationString ("tooltip_craft_rarity");
				    case TooltipType.LOBBY_SELL_CARD:
						return Helper.GetLocalizationString ("lobby_sell_card");
				    case TooltipType.LOBBY_SELL_UNIT:
						return Helper.GetLocalizationString ("lobby_sell_unit");
                    case TooltipType.ACHIEVEMENT:
				        return Helper.GetLocalizationString("ach_header");
                    case TooltipType.ARENA:
						return Helper.GetLocalizationString ("tooltip_play_button_arena");
					case TooltipType.WARBAND:
						// _data must be a boxed int here. -1 means the player's selected warband;
						// ids 2 and 3 have fixed titles, and any other id indexes WarbandSlotsInfo
						// for its name key.
						var warbandId = (int)_data;
						if (warbandId == -1)
						    warbandId = Game.I.Me.SelectedWarbandId;
						switch (warbandId)
						{
							case 2: return Helper.GetLocalizationString("arena_warband_title");
							case 3: return Helper.GetLocalizationString("tooltip_scenario_warband");
							default: return Helper.GetLocalizationString(Game.I.Config.WarbandSlotsInfo[warbandId].NameCode);
						}					
					case TooltipType.ARENA_RATING:
						return Helper.GetLocalizationString ("tooltip_arena_rating");
					case TooltipType.CAMPAIGN_COMPLEXITY_NORMAL:
						return Helper.GetLocalizationString ("campaign_difficulty_normal");
					case TooltipType.CAMPAIGN_COMPLEXITY_HARD:
						return Helper.GetLocalizationString ("campaign_difficulty_hard");
					case TooltipType.CAMPAIGN_COMPLEXITY_INSANE:
						return Helper.GetLocalizationString ("campaign_difficulty_insane");
				    case TooltipType.REPLAY_WINDOW:
				        return Helper.GetLocalizationString("loc_replay_window_tooltip");
                    case TooltipType.REPLAY_PLAY:
				        return Helper.GetLocalizationString("loc_replay_play");
				    case TooltipType.REPLAY_PLAYONE:
				        return Helper.GetLocalizationString("loc_replay_play_one");
                    case TooltipType.REPLAY_STEPBACK:
				        return Helper.GetLocalizationString("loc_replay_step_back");
                    case TooltipType.REPLAY_PAUSE:
				        return Helper.GetLocalizationString("loc_replay_pause");
                    case TooltipType.CAMPAIGN_WARBAND_GO:
                        return Helper.GetLocalizationString("tooltip_campaign_warband_quick");
				    case TooltipType.RESTART_CAMPAIGN:
				        return Helper.GetLocalizationString("tooltip_restart_campaign");

				    case TooltipType.COINS_CAMPAIGN:
				        return Helper.GetLocalizationString("tooltip_campaign_coins");
                        default:
					Debug.Log("Don't know this tooltip type");
					return string.Empty;
			}
				}
		/// <summary>
		/// The first frame lets the new text lay out. If it is too wide, wrapping is enabled and a
		/// second frame lets it re-lay out. Hiding during either wait stops the coroutine before
		/// anything animates.
		/// </summary>
		private IEnumerator ShowTooltip (Vector2 anchor)
		{
			yield return null;
			var textRoot = TooltipText.GetComponent<RectTransform> ();
                if (_isActive)
			        if (textRoot.rect.width > MaxWidth)
			        {
				        LayoutText.enabled = true;
				        LayoutText.preferredWidth = MaxWidth;
			        }
			yield return null;
		    if (!_isActive)
                yield break;
			// Tooltip size is the text rect plus the absolute ContentRoot offsets, which act as
			// padding on each side.
			var width = textRoot.rect.width + Mathf.Abs(ContentRoot.offsetMax.x) + Mathf.Abs(ContentRoot.offsetMin.x);
			var height = textRoot.rect.height + Mathf.Abs(ContentRoot.offsetMin.y) + Mathf.Abs(ContentRoot.offsetMax.y);
			// Height is raised to MinSize.y or else padded by 16: a 40-high text with 20 of
			// offsets gives 76 when MinSize.y is below 60.
			height = height < MinSize.y ? MinSize.y : height + 16;
			width = width < MinSize.x ? MinSize.x : width;
			AnimateShow (anchor, width, height);
		}

	      /// <summary>
	      /// Prefers placement above the anchor, centred, when the full height fits above it and
	      /// half the width fits on each side. Otherwise it goes to the left when there is room,
	      /// and failing that to the right. The y is then clamped so half the height stays on
	      /// screen.
	      /// </summary>
	      private Vector2 GetTooltipPosition(Vector2 anchor, float width, float height)
	      {
		    	// Canvas units per screen pixel: a 1920-wide canvas on a 960-pixel screen gives 2,
		    	// so a 400-unit tooltip spans 200 pixels.
		    	var canvasR = CurrentCanvas.GetComponent<RectTransform>().rect.width / Screen.width;
		    	var canvasHeightR = CurrentCanvas.GetComponent<RectTransform>().rect.height / Screen.height;
				Vector2 position = Vector2.zero;
				if (anchor.y + TopPostionOffset.y + height / canvasHeightR <= Screen.height &&
						anchor.x + width / canvasR / 2 <= Screen.width && anchor.x - width / canvasR / 2 >= 0)
				{
					// x is the anchor minus half the width in pixels; y is half the height above
					// the offset anchor.
					position = new Vector2 (anchor.x - width / canvasR / 2, 
						anchor.y + TopPostionOffset.y + height / canvasHeightR / 2);
				}
				else if (anchor.x - LeftPositionOffset.x - width / canvasR >= 0)
				{
					// Places the whole width left of the anchor, minus the left offset.
					position = new Vector2 (anchor.x - width / canvasR - LeftPositionOffset.x, 
						anchor.y + LeftPositionOffset.y);
				}
				else
				{
					position = new Vector2 (anchor.x + RightPositionOffset.x, 
						anchor.y + RightPositionOffset.y);
				}
				// Vertical clamp: keeps the tooltip at least half its height from the bottom and
				// top screen edges.
				if (position.y - height / canvasHeightR / 2 < 0)
				{
					position.y = height / canvasHeightR / 2;
				}
				else if (position.y + height / canvasHeightR / 2 > Screen.height)
				{
					position.y = Screen.height - height / canvasHeightR / 2; 
				}
				return position;
	      }

	    /// <summary>
	    /// Public so prefab content controllers can call it with their own size. Root starts at
	    /// zero width and full height, then widens to the final size while the group fades in.
	    /// </summary>
	    public void AnimateShow(Vector2 anchor, float width, float height)
	    {
	        Root.position = GetTooltipPosition(anchor, width, height);
	        Root.sizeDelta = new Vector2(0, height);
	        

	        TooltipGroup.DOFade(1, DurationFade);
	        // Stops any earlier size tween on Root so two tweens don't fight over sizeDelta.
	        Root.DOKill();
	        Root.DOSizeDelta(new Vector2(width, height), DurationScroll).OnComplete(() =>
	        {
                // Text tooltips fade their text in; prefab tooltips let the content controller
                // fade its own group in.
                if (!TooltipPrefabs.Any(x => x.Type == _type))
                    TooltipText.DOFade(1, DurationFade);
			    else
				    _tooltipGOPrefab.GetComponent<TooltipContentController>().ShowContent();
	        });
	    }

		/// <summary>
		/// Resets everything Show and AnimateShow change, so the next Show starts collapsed,
		/// transparent and empty.
		/// </summary>
		public void Hide()
		{
			_isActive = false;
		    if (_tooltipGOPrefab != null)
		    {
				Destroy (_tooltipGOPrefab);
		    }
		    // Tweens are killed first so a running fade or size tween cannot undo the values set
		    // below.
		    Root.DOKill();
	        TooltipGroup.DOKill();
		    TooltipText.DOKill();
	        TooltipGroup.alpha = 0;
		    TooltipText.text = string.Empty;
	        // A zero-length fade sets the text alpha to 0 at once, so the next text tooltip fades
	        // in from transparent.
	        TooltipText.DOFade(0, 0);
		    // Wrapping is turned off so the next measurement in ShowTooltip starts from the text's
		    // natural width.
		    LayoutText.enabled = false;
			Root.sizeDelta = new Vector2 (0, 0);
		}
	}
}
