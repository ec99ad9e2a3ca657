/*
 * Gathers the string identifiers the UI code refers to by name, grouped by screen or window in
 * regions. The groups cover notifications, end of battle, login and registration, the lobby,
 * tooltips, replays and more. Every member is a public const string, so callers write
 * TextConstants.NAME and the literal is copied into each call site at compile time; changing a
 * value changes what every caller passes once rebuilt. Most values are lowercase underscore
 * identifiers; some start with loc_ or ui_ and some have no prefix, and that prefix belongs to the
 * value itself.
 */
namespace Assets.Scripts.Tools
{
	/// <summary>
	/// An ordinary class with no instance members; const fields are implicitly static, so they are
	/// reached through the type name and no instance is needed.
	/// </summary>
	public class TextConstants
	{
		#region window notifications
		/// <summary>
		/// Each notification here has a _TITLE and a _TEXT member whose values differ only in that
		/// suffix.
		/// </summary>
		public const string CARD_IS_NOT_ENOUGH_TITLE = "loc_card_is_not_enough_title";
		public const string CARD_IS_NOT_ENOUGH_TEXT = "loc_card_is_not_enough_text";
		public const string NO_UNITS_TITLE = "loc_no_units_title";
		public const string NO_UNITS_TEXT = "loc_no_units_text";
		#endregion

		#region UI_EndBattle
		/// <summary>
		/// The member prefix does not predict the value's spelling. ENDBATTLE_WIN_ACCEPT holds a
		/// ui_endbattle_ value, while ENDBATTLE_VICTORY holds end_battle_victory and
		/// ENDBATTLE_DEFEAT holds endbattle_defeat.
		/// </summary>
		public const string UI_ENDBATTLE_DEFEAT = "ui_endbattle_defeat";
		public const string UI_ENDBATTLE_DRAW = "ui_endbattle_draw";

		public const string ENDBATTLE_DEFEAT = "endbattle_defeat";
		public const string ENDBATTLE_VICTORY = "end_battle_victory";
		public const string ENDBATTLE_LOSE = "end_battle_lose";
		public const string ENDBATTLE_LOSE_BONUS = "end_battle_lose_bonus";
		public const string UI_ENDBATTLE_VICTORY = "ui_endbattle_victory";
		public const string ENDBATTLE_WIN_ACCEPT = "ui_endbattle_win_accept";
		public const string ENDBATTLE_DEF_ACCEPT = "ui_endbattle_def_accept";

		#endregion

		#region Authorisation menu window notifications

		/// <summary>
		/// Every value in this region starts with ui_ except the last one, which starts with loc_
		/// and ends in _text.
		/// </summary>
		public const string ACCOUNT_EXISTS = "ui_account_exists";
		public const string ACCOUNT_NOT_EXISTS = "ui_account_not_exists";
		public const string WRONG_BETATEST_KEY = "ui_wrong_betatest_key";
		public const string BETAKEY_DESCRIPTION = "ui_betakey_description";

		/// <summary>
		/// Form messages for the password, email and empty-field cases, plus the titles of the
		/// registration and login screens.
		/// </summary>
		public const string PASSWORD_FIELD_DESCRIPTION = "ui_password_field_description";
		public const string INCORRECT_PASSWORD = "ui_incorrect_password";
		public const string INCORRECT_EMAIL = "ui_incorrect_email";
		public const string EMPTY_FIELD = "ui_empty_field";
		public const string REGISTRATION_TITLE = "ui_registration_title";
		public const string LOGIN_TITLE = "ui_login_title";
		public const string PASSWORD_DOSES_NOT_MATCH = "ui_password_does_not_match";
		public const string BETA_ACCESS_DESCRIPTION = "ui_beta_access_description";
		public const string NOTIFICATION_WINDOW_TITLE = "ui_notification_window_title";
		public const string SUCCESFULL_REGISTER = "ui_succesfull_register";
		public const string YOU_MUST_AGGREE_WITH_LICENSE_AGREEMENT = "loc_you_must_aggree_license_agreement_text";
		#endregion

		/// <summary>
		/// These four members sit outside any region; the two AUTH_ALREADY_LOGIN members pair a
		/// message with its title.
		/// </summary>
		public const string SEARCH_OPPONENT = "loc_search_opponent";
		public const string LOADING = "loc_loading";
		public const string AUTH_ALREADY_LOGIN_MESSAGE = "loc_auth_already_login_message";
		public const string AUTH_ALREADY_LOGIN_TITLE = "loc_auth_already_login_title";

		#region Rating window

		/// <summary>
		/// This region encloses the LevelUp window region below, so its own #endregion comes after
		/// that one's.
		/// </summary>
		public const string ROUND = "loc_round";
		public const string YOUR_REWARD = "loc_your_reward";
		public const string TIME_BATTLE = "loc_time_battle";
		public const string PLAYER_EXP = "loc_player_exp";
		public const string WINS_TO_IMPROVE_RANKINGS = "loc_wins_to_improve_rankings";
		public const string PLAYER_LEVEL = "loc_player_level";
		public const string PLAYER_RANK = "loc_skirmish_rank";

		#region LevelUp window

		/// <summary>
		/// The INCREASE_TO and DECREASE_TO values end in _lowercase, as does LEVEL_LOWER in the
		/// replay edit region.
		/// </summary>
		public const string LEVEL_UP = "loc_level_up";
		public const string LEVEL_DOWN = "loc_down_up";
		public const string LEVEL_UP_DESCRIPTION = "loc_level_up_description";
		public const string LEVEL_UP_REWARD_DESCRIPTION = "loc_level_up_reward_description";
		public const string INCREASE_TO = "loc_increase_to_lowercase";
		public const string DECREASE_TO = "loc_decrease_to_lowercase";
		#endregion

		#endregion

		#region Lobby

		/// <summary>
		/// The Lobby region mixes loc_ values with unprefixed ones such as order_rarity_common and
		/// lobby_sell_unit.
		/// </summary>
		public const string WARPOINTS = "loc_warpoints";
		public const string UNIT_SLOTS = "loc_unit_slots";
		public const string CARDS_COUNT = "loc_cards_count";
		public const string WAIT_OPPONENT = "loc_wait_opponent";
		public const string WAIT_REPLAY = "loc_wait_replay";
		public const string CHARACTER_KAMON_SETUP = "loc_character_kamon_setup";
		public const string KAMON_UPPERCASE = "loc_kamon_uppercase";
		public const string BACKGROUND_UPPERCASE = "loc_background_uppercase";
		public const string LOST_CONNECTION = "loc_lost_connection";
		public const string REPEAT = "loc_repeat";

		/// <summary>
		/// Unit rarities use loc_unit_rarity_ values, while the order rarities below use
		/// order_rarity_ with no prefix. Both sets list common, rare, epic and legendary.
		/// </summary>
		public const string UNIT_COMMON_RARITY = "loc_unit_rarity_common";
		public const string UNIT_RARE_RARITY = "loc_unit_rarity_rare";
		public const string UNIT_EPIC_RARITY = "loc_unit_rarity_epic";
		public const string UNIT_LEGENDARY_RARITY = "loc_unit_rarity_legendary";

		public const string MARK_TITLE = "loc_mark_battle_title";
		public const string MARK_DESCRIPTION = "loc_mark_battle_description";

		/// <summary>
		/// Three values share the legue_up stem; the two descriptions differ only by a trailing 2.
		/// </summary>
		public const string LEGUE_UP = "legue_up";
		public const string LEGUE_DESCRIPTION = "legue_up_description";
		public const string LEGUE_DESCRIPTION2 = "legue_up_description2";


		public const string ORDER_COMMON_RARITY = "order_rarity_common";
		public const string ORDER_RARE_RARITY = "order_rarity_rare";
		public const string ORDER_EPIC_RARITY = "order_rarity_epic";
		public const string ORDER_LEGENDARY_RARITY = "order_rarity_legendary";

		/// <summary>
		/// The first five order targets end in all, enemy, allies, all_enemy and all_allies. The
		/// next four end in moral, current, all_cards and allies_cards.
		/// </summary>
		public const string ORDER_TARGET_ALL = "order_target_all";
		public const string ORDER_TARGET_ENEMY = "order_target_enemy";
		public const string ORDER_TARGET_ALLIES = "order_target_allies";
		public const string ORDER_TARGET_ALL_ENEMY = "order_target_all_enemy";
		public const string ORDER_TARGET_ALL_ALLIES = "order_target_all_allies";

		public const string ORDER_TARGET_MORAL = "order_target_moral";
		public const string ORDER_TARGET_CURRENT = "order_target_current";
		public const string ORDER_TARGET_ALL_CARDS = "order_target_all_cards";
		public const string ORDER_TARGET_ALLIES_CARDS = "order_target_allies_cards";

		/// <summary>
		/// One label per card kind: order and unit.
		/// </summary>
		public const string CARD_TYPE_ORDER = "card_type_order";
		public const string CARD_TYPE_UNIT = "card_type_unit";

		/// <summary>
		/// The value starts with profile_ even though the member sits in the Lobby region.
		/// </summary>
		public const string INCORECT_NAME_FIELD = "profile_name_field_invalid_data";

		/// <summary>
		/// Sell and break actions form a grid of unit or card against three forms: the plain
		/// action, _warning and _in_warband. That gives twelve members over the next three groups.
		/// </summary>
		public const string LOBBY_SELL_UNIT = "lobby_sell_unit";
		public const string LOBBY_BREAK_UNIT = "lobby_break_unit";
		public const string LOBBY_SELL_CARD = "lobby_sell_card";
		public const string LOBBY_BREAK_CARD = "lobby_break_card";

		public const string LOBBY_SELL_UNIT_WARNING = "lobby_sell_unit_warning";
		public const string LOBBY_BREAK_UNIT_WARNING = "lobby_break_unit_warning";
		public const string LOBBY_BREAK_CARD_WARNING = "lobby_break_card_warning";
		public const string LOBBY_SELL_CARD_WARNING = "lobby_sell_card_warning";

		public const string LOBBY_SELL_UNIT_IN_WARBAND = "lobby_sell_unit_in_warband";
		public const string LOBBY_BREAK_UNIT_IN_WARBAND = "lobby_break_unit_in_warband";
		public const string LOBBY_SELL_CARD_IN_WARBAND = "lobby_sell_card_in_warband";
		public const string LOBBY_BREAK_CARD_IN_WARBAND = "lobby_break_card_in_warband";

		/// <summary>
		/// All three values start with lobby_card_: one card added, two cards added, and a full
		/// deck.
		/// </summary>
		public const string LOBBY_ONE_CARD_ADDED = "lobby_card_one_card_added";
		public const string LOBBY_TWO_CARD_ADDED = "lobby_card_two_card_added";
		public const string LOBBY_CARD_DECK_FULL = "lobby_card_deck_is_full";

		/// <summary>
		/// Each language menu value ends in a two-letter language code: ru and en here, then de, fr
		/// and es below.
		/// </summary>
		public const string SETTIGN_MENU_ELEM_LOC_RU = "setting_menu_elem_loc_ru";
		public const string SETTIGN_MENU_ELEM_LOC_EN = "setting_menu_elem_loc_en";

		public const string SETTIGN_MENU_ELEM_LOC_DE = "setting_menu_elem_loc_de";
		public const string SETTIGN_MENU_ELEM_LOC_FR = "setting_menu_elem_loc_fr";
		public const string SETTIGN_MENU_ELEM_LOC_ES = "setting_menu_elem_loc_es";

		/// <summary>
		/// Labels for the reroll card buttons; the values end in replace and continue.
		/// </summary>
		public const string REROLL_BUTTON_REPLACE = "re_roll_card_button_replace";
		public const string REROLL_BUTTON_CONTINUE = "re_roll_card_button_continue";

		#endregion

		#region LoadingScreen
		/// <summary>
		/// The single key in the loading screen region.
		/// </summary>
		public const string WAIT_FINISH_BATTLE = "loader_wait_finish_battle";
		#endregion

		#region HelpWindow

		/// <summary>
		/// Two notification descriptions and the label of the button whose value names starting the
		/// tutorial.
		/// </summary>
		public const string TUTORIAL_NOTIFICATION_DESCRIPTION = "pass_tutorial_notification_description";
		public const string BETA_NOTIFICATION_DESCRIPTION = "beta_notification_description";
		public const string START_TUTORIAL_BUTTON = "notif_wnd_start_tutorial_button";

		#endregion

		#region CampaignMenu

		public const string CAMPAIGN_OUTRO_TXT = "campaign_outro_txt";

		#endregion

		#region PVEEvent

		/// <summary>
		/// Apart from the two plain-text values in the system message region, this is the only
		/// value here with capital letters.
		/// </summary>
		public const string PVEEvent_DESCRIPTION = "PVE_event_description";
		#endregion

		#region ConfirmationWindow

		/// <summary>
		/// A title and message for restarting the campaign, followed by confirm and cancel button
		/// labels.
		/// </summary>
		public const string CONFIRM_WINDOW_CAMPAIGN_TITLE = "confirm_restart_campaign_window_title";
		public const string CONFIRM_WINDOW_CAMPAIGN_MESSAGE = "confirm_restart_campaign_window_msg";
		public const string CONFIRM_WINDOW_CONFRIM = "confirm_window_confirm";
		public const string CONFIRM_WINDOW_CANCEL = "confirm_window_cancel";

		#endregion
		#region FriendUsers

		/// <summary>
		/// Each friend message is paired with a member holding the same value plus _title.
		/// </summary>
		public const string USER_INVITE_YOU = "loc_user_invite_you";
		public const string USER_INVITE_YOU_TITLE = "loc_user_invite_you_title";
		public const string USER_START_BATTLE = "loc_start_friend";
		public const string USER_START_BATTLE_TITLE = "loc_start_friend_title";
		#endregion

		#region RewardAchievements

		/// <summary>
		/// The window title and description start with cmp_, while the button value is just
		/// button_receive.
		/// </summary>
		public const string CMP_REWARDS_WINDOW_TITLE = "cmp_reward_window_title";
		public const string CMP_REWARDS_WINDOW_DESCRIPTION = "cmp_reward_window_description";
		public const string BUTTON_REСIEVE = "button_receive";

		#endregion

		#region ForgotPassword

		/// <summary>
		/// Three keys for the window itself come first. Then six wnd_notif_ keys follow: a success
		/// title and message, an error title, and three error kinds (timeout, email and password).
		/// </summary>
		public const string FORGOT_PASS_TITLE = "forgot_pass_wind_title";
		public const string FORGOT_PASS_DESCRIPTION = "forgot_pass_wind_description";
		public const string FORGOT_PASS_BUTTON = "forgot_pass_wind_send_button";

		public const string WND_NOTIF_FORGOT_PASS_SUCCESSFUL_TITLE = "wnd_notif_forgot_pass_successful_title";
		public const string WND_NOTIF_FORGOT_PASS_SUCCESSFUL_MSG = "wnd_notif_forgot_pass_successful_msg";
		public const string WND_NOTIF_FORGOT_PASS_ERR_TITLE = "wnd_notif_forgot_pass_err_title";
		public const string WND_NOTIF_FORGOT_PASS_ERR_TIMEOUT = "wnd_notif_forgot_pass_err_timeout";
		public const string WND_NOTIF_FORGOT_PASS_ERR_EMAIL = "wnd_notif_forgot_pass_err_email";
		public const string WND_NOTIF_FORGOT_PASS_ERR_PASSWORD = "wnd_notif_forgot_pass_err_password";
		#endregion

		#region SkillUnlockWindow
		public const string UNIT_NEED_TO_BE_LEVEL_TO_UNLOCK = "unit_need_be_level_to_unlock_skill";
		#endregion

		#region SystemMessageWnd

		public const string WINDOW_SYSTEM_MSG_TITLE = "window_sytem_msg_title";

		/// <summary>
		/// Unlike the other values, these two are plain English text, a one-word title and a full
		/// sentence, rather than lowercase underscore identifiers.
		/// </summary>
		public const string WINDOW_STEAM_ERROR_TITLE = "Notification";
		public const string WINDOW_STEAM_ERROR_TEXT = "Please restart Steam to update your client";

		/// <summary>
		/// The member names say OLD_CLIENT, while the values use version_update_.
		/// </summary>
		public const string OLD_CLIENT = "version_update_msg";
		public const string OLD_CLIENT_TITLE = "version_update_title";
		#endregion

		#region UnitLevelUp

		public const string UNITS_LEVEL_UP_TITLE = "units_level_up_window_title";

		#endregion

		#region PlayerProfileView

		public const string PLAYER_SETTINGS_PLAYER_NAME = "player_sett_player_name";
		#endregion

		#region UI_CHEST_REWARD
		/// <summary>
		/// The only member of the chest reward UI region; the value carries no chest in it.
		/// </summary>
		public const string BUTTON_APPLY = "button_apply";

		#endregion

		#region UI_GOLD_REWARD
		/// <summary>
		/// Title, name and description, the same three-part set the Chest Reward region uses
		/// further down.
		/// </summary>
		public const string COINS_REWARD_WINDOW_TITLE = "reward_coins_window_title";
		public const string COINS_REWARD_WINDOW_NAME = "reward_coins_window_name";
		public const string COINS_REWARD_WINDOW_DESCRIPTION = "reward_coins_window_description";

		#endregion
		#region UI_ERROR_WINDOW

		/// <summary>
		/// Steam connection errors as identifiers, unlike the plain-text Steam strings in the
		/// system message region.
		/// </summary>
		public const string STEAM_PROBLEM_CONNECTION_TITLE = "steam_problem_connecion_title";
		public const string STEAM_PROBLEM_CONNECTION_MESSAGE = "steam_problem_connecion_message";

		#endregion

		#region NOTIFICATION SELL EXTRA CARDS WINDOWS

		/// <summary>
		/// Refusals to sell a unit or a card, each as a title and message, then a title and
		/// description for confirming the sale of extra cards.
		/// </summary>
		public const string CAN_NOT_UNIT_SELL_NOTIFICATION_TITLE = "notification_wnd_cant_sell_unit_title";
		public const string CAN_NOT_UNIT_SELL_NOTIFICATION_MSG = "notification_wnd_cant_sell_unit_msg";
		public const string CAN_NOT_CARD_SELL_NOTIFICATION_TITLE = "notification_wnd_cant_sell_card_title";
		public const string CAN_NOT_CARD_SELL_NOTIFICATION_MSG = "notification_wnd_cant_sell_card_msg";
		public const string CONFIRMATION_SELL_EXTRA_CARDS_TITLE = "confirmation_sell_extra_cards_title";
		public const string CONFIRMATION_SELL_EXTRA_CARDS_DESCRIPTION = "confirmation_sell_extra_cards_description";
		#endregion


		/// <summary>
		/// Sits outside any region, between the sell-cards group and the header windows.
		/// </summary>
		public const string DAILY_COINS_WIN_REWARD = "daily_coins_win_reward";

		#region HeaderWindows

		public const string ARENA_WARBAND_TITLE = "arena_warband_title";
		#endregion

		#region Chest Reward

		public const string CHEST_REWARD_NAME = "chest_reward_name";
		public const string CHEST_REWARD_DESCRIPTION = "chest_reward_description";
		public const string CHEST_REWARD_WINDOW_TITLE = "chest_reward_window_title";
		#endregion

		#region Event

		public const string EVENT_CONDITOION_WARNING_TITLE = "event_condition_warning_title";
		public const string EVENT_CONDITOION_WARNING_DESCRIPTION = "event_condition_warning_description";
		#endregion

		#region Arena

		/// <summary>
		/// AVAILABLE_MAP_NAME has no arena_ prefix in its value even though it sits in the Arena
		/// region.
		/// </summary>
		public const string ARENA_RATING_WIN_COUNT = "arena_rating_win_count";
		public const string AVAILABLE_MAP_NAME = "available_map_name";
		#endregion

		#region ReplayEditWindow
		/// <summary>
		/// Edit window title and description, send and remove labels, and LEVEL_LOWER, whose value
		/// has nothing about replays in it.
		/// </summary>
		public const string EDIT_REPLAY_WINDOW_TITLE = "edit_replay_window_title";
		public const string EDIT_REPLAY_WINDOW_DESCRIPTION = "edit_replay_window_description";
		public const string SEND_REPLAY = "loc_send_replay";
		public const string REMOVE_REPLAY = "loc_remove_replay";
		public const string LEVEL_LOWER = "loc_level_lowercase";

		#endregion

		/// <summary>
		/// Headings for rating, new and user replays, placed outside any region.
		/// </summary>
		public const string REPLAY_RATING_TITLE = "loc_replay_rating_title";
		public const string REPLAY_NEW_TITLE = "loc_replay_new_title";
		public const string REPLAY_USER_TITLE = "loc_replay_user_title";

		public const string SHOP_BOUGHT = "shop_bought";

		#region NewSeason

		public const string NEW_SEASON = "new_season";
		public const string NEW_SEASON_STARTED = "new_season_started";
		public const string NEW_SEASON_DESCRIPTION = "new_season_description";

		#endregion

		#region New Game Mode

		/// <summary>
		/// Header and description for the new game mode.
		/// </summary>
		public const string NEW_MODE_HEADER = "new_mode_header";
		public const string NEW_MODE_DESCRIPTION = "new_mode_description";

		#endregion

		public const string RATING_MODE_DESCRIPTION = "rating_mode_description";

		public const string UNAVAILABLE = "loc_button_notavailable";

		public const string RESTRICTION_BUY_CAMPAIGN = "restriction_buy_campaign";

		#region reset_progress

		/// <summary>
		/// RECONNECT sits between the two reset-progress keys, but its value starts with
		/// loading_title_ rather than gc_bind_.
		/// </summary>
		public const string GC_BIND_RESET_PROGRESS_TITLE = "gc_bind_reset_progress_title";
		public const string RECONNECT = "loading_title_reconnect";
		public const string GC_BIND_RESET_PROGRESS_MSG = "gc_bind_reset_progress_msg";

		#endregion

        #region Tooltip
        /// <summary>
        /// The largest region. Most values start with tooltip_, but the first one has a loc_ prefix
        /// and TOOLTIP_ACHIEVEMENT further down holds ach_header.
        /// </summary>
        public const string TOOLTIP_ARMOUR_DESCRIPTION = "loc_tooltip_armour_description";
        public const string TOOLTIP_TOUGHNESS_DESCRIPTION = "tooltip_toughness_description";
        public const string TOOLTIP_AGILITY_DESCRIPTION = "tooltip_agility_description";
        public const string TOOLTIP_WARBAND_UNIT_DESCRIPTION = "tooltip_warband_unit_description";
        public const string TOOLTIP_WARBAND_CARDS_DESCRIPTION = "tooltip_warband_cards_description";
        public const string TOOLTIP_WARBAND_PAINTS_DESCRIPTION = "tooltip_warband_paints_description";
        public const string TOOLTIP_PLAYER_PROFILE = "tooltip_player_profile";
        public const string TOOLTIP_BUSTER_DESCRIPTION = "tooltip_buster_description";
        public const string TOOLTIP_FEEDBACK = "tooltip_feedback";
        public const string TOOLTIP_SETTINGS = "tooltip_settings";
        public const string TOOLTIP_DAILY_QUEST = "tooltip_daily_quest";
        public const string TOOLTIP_TUTORIAL = "tooltip_tutorial";
        public const string TOOLTIP_COINS = "tooltip_coins";
        public const string TOOLTIP_WARBAND_UNIT_LEVEL_INFO = "tooltip_warband_unit_level_info";
		public const string TOOLTIP_DONT_AVAILABLE_UNIT_ABILITY = "tooltip_dont_available_ability";
        public const string TOOLTIP_WARPOINTS_PER_WARBAND = "tooltip_warpoints_per_warband";
        public const string TOOLTIP_UNITS_PER_WARBAND = "tooltip_units_per_warband";
        public const string TOOLTIP_CARDS_PER_WARBAND = "tooltip_cards_per_warband";
        public const string TOOLTIP_COINS_DESCRIPTION = "tooltip_coins_description";
        public const string TOOLTIP_UNIT_SLOT_LOCK = "tooltip_unit_slot_lock";
        public const string TOOLTIP_SHOP_CAMPAIGN = "tooltip_shop_scenarios";
        public const string TOOLTIP_SHOP_MINUATURES = "tooltip_shop_miniatures";
        public const string TOOLTIP_SHOP_CARDS = "tooltip_shop_cards";
        public const string TOOLTIP_RANK_DESCRIPTION = "tooltip_rank_description";
        public const string TOOLTIP_WARBAND_SELECTION = "tooltip_warband_selection";
        public const string TOOLTIP_WARPOINT_QUANTITY = "tooltip_warpoint_quantity";
        public const string TOOLTIP_CARDS_QUANTITY = "tooltip_cards_quantity";
        /// <summary>
        /// Three unit sort tooltips whose values end in abc, wp and rarity.
        /// </summary>
        public const string TOOLTIP_UNIT_SORT_ABC = "tooltip_unit_sort_abc";
        public const string TOOLTIP_UNIT_SORT_WP = "tooltip_unit_sort_wp";
        public const string TOOLTIP_UNIT_SORT_RARITY = "tooltip_unit_sort_rarity";
        public const string TOOLTIP_CAMPAIGN_YOU = "tooltip_campaign_you";
        public const string TOOLTIP_CAMPAIGN_LOCATION = "tooltip_location_description";
        public const string TOOLTIP_REMOVE_ALL_UNITS = "tooltip_remove_all";
        /// <summary>
        /// Four unit upgrade tooltips whose values end in the codes ar, ag, th and ab.
        /// </summary>
        public const string TOOLTIP_UNIT_UPGRADE_AR = "tooltip_unit_upgrade_ar";
        public const string TOOLTIP_UNIT_UPGRADE_AG = "tooltip_unit_upgrade_ag";
        public const string TOOLTIP_UNIT_UPGRADE_TH = "tooltip_unit_upgrade_th";
        public const string TOOLTIP_UNIT_UPGRADE_AB = "tooltip_unit_upgrade_ab";
        public const string TOOLTIP_PLAY_BUTTON_TRAIN = "tooltip_play_button_train";
        public const string TOOLTIP_PLAY_BUTTON_NORMAL = "tooltip_play_button_normal";
        public const string TOOLTIP_PLAYER_EXPERIENCE = "tooltip_player_experience";
        /// <summary>
        /// One chest reward tooltip per reward kind: exp, coins, kamon and paint.
        /// </summary>
        public const string TOOLTIP_CHEST_REWARD_EXP = "tooltip_chest_reward_exp";
        public const string TOOLTIP_CHEST_REWARD_COINS = "tooltip_chest_reward_coins";
        public const string TOOLTIP_CHEST_REWARD_KAMON = "tooltip_chest_reward_kamon";
        public const string TOOLTIP_CHEST_REWARD_PAINT = "tooltip_chest_reward_paint";
        public const string TOOLTIP_DUELS = "tooltip_duels";
        public const string TOOLTIP_MORAL  = "tooltip_morale";
        public const string TOOLTIP_CARDS_IN_DECK = "tooltip_cards_deck";
        public const string TOOLTIP_DELAY = "tooltip_delay";
        public const string TOOLTIP_ENDTURN = "tooltip_endturn";
        public const string TOOLTIP_ACTIVE_UNIT = "tooltip_active_unit";
        public const string TOOLTIP_TIMELINE = "tooltip_timeline";
        public const string TOOLTIP_TIMELINE_END_ROUND = "tooltip_timeline_end_round";
        public const string TOOLTIP_SELL_EXTRA_CARDS = "tooltip_sell_extra_cards";
        public const string TOOLTIP_MAX_CARDS_COUNT_IN_HAND = "tooltip_number_cards_hand";
        public const string TOOLTIP_REPLACE_QUEST = "tooltip_replace_quest";
        public const string TOOLTIP_CRAFT = "tooltip_craft";
        public const string TOOLTIP_DUST = "tooltip_dust";
        public const string TOOLTIP_CRAFT_RARITY = "tooltip_craft_rarity";
        public const string TOOLTIP_ACHIEVEMENT = "ach_header";
		public const string TOOLTIP_ARENA = "tooltip_play_button_arena";
		public const string TOOLTIP_ARENA_RATING = "tooltip_arena_rating";
        public const string TOOLTIP_CAMPAIGN_WARBAND_GO = "tooltip_campaign_warband_quick";
        public const string TOOLTIP_RESTART_CAMPAIGN = "tooltip_restart_campaign";

    	/// <summary>
    	/// The duels description value lacks the _game_ part that the normal and casual values
    	/// carry.
    	/// </summary>
    	public const string TOOLTIP_NORMAL_GM_DESCRIPTION = "tooltip_normal_game_description";
    	public const string TOOLTIP_CASUAL_GM_DESCRIPTION = "tooltip_casual_game_description";
    	public const string TOOLTIP_DUELS_GM_DESCRIPTION = "tooltip_duels_description";

		public const string TOOLTIP_SCENARIO_WARBAND = "tooltip_scenario_warband";

		/// <summary>
		/// These difficulty labels live inside the Tooltip region even though their values start
		/// with campaign_difficulty_, not tooltip_.
		/// </summary>
		public const string CAMPAIGN_COMPLEXITY_NORMAL = "campaign_difficulty_normal";
		public const string CAMPAIGN_COMPLEXITY_HARD = "campaign_difficulty_hard";
		public const string CAMPAIGN_COMPLEXITY_INSANE = "campaign_difficulty_insane";

		
		/// <summary>
		/// The replay window tooltip and the play, play one, step back and pause control labels,
		/// also inside the Tooltip region.
		/// </summary>
		public const string REPLAY_WINDOW_TOOLTIP = "loc_replay_window_tooltip";
		public const string REPLAY_PLAY = "loc_replay_play";
		public const string REPLAY_PLAYONE = "loc_replay_play_one";
		public const string REPLAY_STEPBACK = "loc_replay_step_back";
		public const string REPLAY_PAUSE = "loc_replay_pause";
		
		
		/// <summary>
		/// The last two Tooltip-region members: one uses an event_condition_ value and the other
		/// uses tooltip_campaign_coins.
		/// </summary>
		public const string UNITS_NOT_FIT = "event_condition_wrong_units";
		public const string CAMPAIGN_COINS = "tooltip_campaign_coins";
		#endregion



		#region Notifications

		/// <summary>
		/// Every value in this region starts with notification_. They cover moral, card conditions
		/// and counts, unit states, and placing a token.
		/// </summary>
		public const string NOTIFICATION_MORAL_NOT_ENOUGH = "notification_moral_not_enough";
		public const string NOTIFICATION_CARD_CONDITION = "notification_card_condition";
		public const string NOTIFICATION_CARD_COUNT = "notification_card_count";
		public const string NOTIFICATION_CARD_COUNT_IN_PACK = "notification_card_count_in_pack";
		public const string NOTIFICATION_UNIT_IN_WARBAND = "notification_unit_in_warband";
		public const string NOTIFICATION_UNIT_WARPOINTS_NOT_ENOUGH = "notification_unit_warpoints_not_enough";
		public const string NOTIFICATION_UNIT_OPPOTUNITY = "notification_unit_oppotunity";
		public const string NOTIFICATION_UNIT_TRAP = "notification_unit_trap";
		public const string NOTIFICATION_NO_PLACE_FOR_TOKEN = "notification_no_place_for_token";
		#endregion
	}
}
