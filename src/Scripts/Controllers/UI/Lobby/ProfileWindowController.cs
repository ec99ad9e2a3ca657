/*
 * Runs the player profile window, which shows one of three panels: profile statistics, kamon
 * editing or password change. Show receives a ContentType as an int, fills the shared header
 * fields, then fills and activates the chosen panel. The Kamon and ResetPass panels open only
 * while their toggle is on; SuperShow flips the toggles when they are not. During kamon editing,
 * Next and Prev cycle the kamon, icon color and background through the player's inventory. They do
 * this through private setters that update the labels and the preview. Apply writes the selection
 * back to the player and emits it along with the name. OnResetPasswordClick validates three inputs
 * before sending a password change.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Assets.Logic.LogicBushido.Core;
using Assets.Scripts.Core;
using Assets.Scripts.Data;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Data;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    public class ProfileWindowController : BaseWindowController
    {

        #region Enum
        /// <summary>
        /// Show casts its int argument to these values.
        /// </summary>
        public enum ContentType
        {
            Profile = 0,
            Kamon = 1,
            ResetPass = 2,
        }

        /// <summary>
        /// Next and Prev cast their int argument to these values; any other value falls to default
        /// and changes nothing.
        /// </summary>
        public enum SelectorType
        {
            Icon = 0,
            IconColor = 1,
            Background = 2,
        }
        #endregion

        public GameObject PlayerProfileContent;
        public GameObject PlayerKamonContent;
        public GameObject ResetPasswordContent;

        [HeaderAttribute("Player Info Content")]
        public Text CharacterLevelText;
        public Text SkirmishRankText;
        public Text Level;
        public Slider ExperienceProgress;
        public Text ExperienceProgressText;
        public Slider RankProgress;
        public Text RankProgressText;
        public Text WarpointsCount;
        public Text UnitsSlotCount;
        public Text CardsCount;
        public InputField UserNameField;
        public CanvasGroup TabsGroup;

        [HeaderAttribute("Kamon Content")]
        public RectTransform KamonRoot;
        public GameObject KamonPrefab;
        public Text CharacterKamonSetupText;
        public Text SelectedIconColorText;
        public Text SelectedBackgroundText;
        public Text NameFieldDescription;
        public RectTransform SmallKamonRoot;
        public Text ApplyText;
        public Text PlayerName;
        /// <summary>
        /// The large preview is created the first time the Kamon panel shows and is reused
        /// afterwards. The property setters skip it while it is still null.
        /// </summary>
        private KamonController _kamonController;
        /// <summary>
        /// SetSmallKamon creates the small header preview lazily.
        /// </summary>
        private KamonController _smallKamonController;

        [HeaderAttribute("Kamon Content")]
        public InputField OldPasswordInput;
        public Text OldPassInputDescription;
        public InputField NewPasswordInput;
        public Text NewPassInputDescription;
        public InputField ConfirmPasswordInput;
        public Text ConfirmPassInputDescription;
        public Toggle SetSteamProfileNameToggle;

        [HeaderAttribute("Toggle Group")]
        public Toggle KamonToggle;
        public Toggle ResetPasswordToggle;

        private string _selectedKamon;

        public string SelectedKamon
        {
            get { return _selectedKamon; }
            // If the id has no entry in Config.Kamons, the setter returns early. The selection and
            // the preview then keep their previous values.
            private set
            {
                var kamon = Game.I.Config.Kamons.FirstOrDefault(x => x.id == value);

                if (kamon == null) return;

                _selectedKamon = value;

                if (_kamonController != null)
                    _kamonController.SetIcon(kamon.IconName);
            }
        }

        private string _selectedIconColor;

        public string SelectedIconColor
        {
            get { return _selectedIconColor; }
            private set
            {
                _selectedIconColor = value;
                // The label joins two localized strings. For a value of Red, the keys are
                // paint_red and loc_kamon_uppercase. A null value throws at ToLower after the
                // field is already assigned.
                SelectedIconColorText.text = Helper.GetLocalizationString("paint_" + _selectedIconColor.ToLower()) + " " + Helper.GetLocalizationString("loc_kamon_uppercase");

                if (_kamonController != null)
                    _kamonController.SetIconColor(_selectedIconColor);
            }
        }

        private string _selectedBackgroundColor;

        public string SelectedBackgroundColor
        {
            get { return _selectedBackgroundColor; }
            private set
            {
                _selectedBackgroundColor = value;
                // Built the same way as the icon color label, with loc_background_uppercase as the
                // second key.
                SelectedBackgroundText.text = Helper.GetLocalizationString("paint_" + _selectedBackgroundColor.ToLower()) + " " + Helper.GetLocalizationString("loc_background_uppercase");

                if (_kamonController != null)
                    _kamonController.SetBackgroundColor(_selectedBackgroundColor);
            }
        }

        /// <summary>
        /// Show replaces this with a clone of Game.I.Settings every time it runs.
        /// </summary>
        private GameSettings _gameSettings = new GameSettings();

        public static ProfileWindowController I { get; private set; }

        /// <summary>
        /// The window and both tab toggles start hidden. Any exception is logged, not rethrown.
        /// </summary>
        private void Awake()
        {
            try
            {
                I = this;
                gameObject.SetActive(false);
                KamonToggle.gameObject.SetActive(false);
                ResetPasswordToggle.gameObject.SetActive(false);
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }

        public void Show(int contentType)
        {
            try
            {
                // The settings clone and the name length limit are applied even when the checks
                // below end Show early.
                _gameSettings = GameSettings.Clone(Game.I.Settings);

                UserNameField.characterLimit = Game.I.Config.MaxLengthUserName;

                // Show returns without changing panels when there is no player. It also returns
                // when Kamon or ResetPass is asked for while its toggle is off.
                if (Game.I.Me == null || ((ContentType)contentType == ContentType.Kamon && !KamonToggle.isOn) || ((ContentType)contentType == ContentType.ResetPass && !ResetPasswordToggle.isOn))
                    return;

                // All three panels are hidden first and only the matching case turns one back on.
                // An int outside the enum leaves every panel hidden, but base.Show still runs.
                PlayerProfileContent.SetActive(false);
                PlayerKamonContent.SetActive(false);
                ResetPasswordContent.SetActive(false);

                int playerLevel = Game.I.Me.Level;

                UserNameField.text = Game.I.Me.UserName;
                Level.text = playerLevel.ToString();
                SetSmallKamon();

                switch ((ContentType)contentType)
                {
                    case ContentType.Profile:
                        CharacterLevelText.text = Helper.GetLocalizationString("loc_player_level");
                        SkirmishRankText.text = Helper.GetLocalizationString("loc_skirmish_rank");

                        // Levels is indexed by the player's level, so a level past the end of the
                        // table throws, and the catch below logs it. The float cast keeps the
                        // ratio from truncating to 0. Example: 30 of 120 experience gives a bar
                        // value of 0.25.
                        int maxPoints = Game.I.Config.Account.Levels[playerLevel].Experience;
                        ExperienceProgress.value = Game.I.Me.Experience / (float)maxPoints;
                        ExperienceProgressText.text = string.Format(Helper.GetLocalizationString("loc_player_exp"), Game.I.Me.Experience + "/" + maxPoints);

                        var rating = new Rating(Game.I.Me.RatingPoints);
                        RankProgress.value = rating.CurrentPoints / (float)rating.MaxPoints;
                        // The text shows the points still missing. Example: 2 of 5 shows 3.
                        RankProgressText.text = string.Format(Helper.GetLocalizationString("loc_wins_to_improve_rankings"), rating.MaxPoints - rating.CurrentPoints);

                        WarpointsCount.text = Game.I.Me.Warpoints.ToString();
                        UnitsSlotCount.text = Game.I.Me.UnitSlots.ToString();
                        CardsCount.text = Game.I.Me.CardsCount.ToString();

                        PlayerProfileContent.SetActive(true);
                        break;
                    case ContentType.Kamon:
                        CharacterKamonSetupText.text = Helper.GetLocalizationString("loc_character_kamon_setup");

                        if (_kamonController == null)
                        {
                            _kamonController = KamonController.Create(KamonRoot, KamonPrefab, false);
                        }

                        // SelectedKamon is set through the setter, so an id unknown to the config
                        // leaves the earlier selection in place. The color setters update their
                        // labels and the preview.
                        SelectedKamon = Game.I.Me.Kamon.KamonId;
                        SelectedIconColor = Game.I.Me.Kamon.IconColor;
                        SelectedBackgroundColor = Game.I.Me.Kamon.BackgroundColor;
                        ApplyText.text = Helper.GetLocalizationString("button_apply");
                        PlayerName.text = Helper.GetLocalizationString("player_sett_player_name");

                        PlayerKamonContent.SetActive(true);
                        break;
                    case ContentType.ResetPass:
                        // The password fields are cleared every time the panel opens.
                        OldPasswordInput.text = string.Empty;
                        NewPasswordInput.text = string.Empty;
                        ConfirmPasswordInput.text = string.Empty;
                        ResetPasswordContent.SetActive(true);
                        break;
                }

                base.Show();
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }

        /// <summary>
        /// If the requested panel's toggle is already on, this shows it directly. Otherwise it only
        /// turns the other toggle off and this one on, without calling Show. Profile and other
        /// values do nothing.
        /// </summary>
        public void SuperShow(ContentType contentType)
        {
            try
            {
                switch (contentType)
                {
                    case ContentType.Kamon:
                        if (KamonToggle.isOn)
                        {
                            Show((int)contentType);
                        }
                        else
                        {
                            ResetPasswordToggle.isOn = false;
                            KamonToggle.isOn = true;
                        }
                        break;
                    case ContentType.ResetPass:
                        if (ResetPasswordToggle.isOn)
                        {
                            Show((int)contentType);
                        }
                        else
                        {
                            KamonToggle.isOn = false;
                            ResetPasswordToggle.isOn = true;
                        }
                        break;
                }
            }
            catch (Exception error)
            {
                GameState.Instance.Logger.LogException(error.ToString());
            }
        }


        /// <summary>
        /// The small preview is created once and then re-initialised from the player's current
        /// kamon. Both Show and Apply call this.
        /// </summary>
        private void SetSmallKamon()
        {
            if (_smallKamonController == null)
                _smallKamonController = KamonController.Create(SmallKamonRoot, KamonPrefab, true);
            _smallKamonController.Init(Game.I.Me.Kamon);
        }

        /// <summary>
        /// Cycles forward and wraps from the last item to the first. A current value not in the
        /// list gives IndexOf -1, so index + 1 selects the first item. Example with 3 paints at
        /// index 2: the index is reset to -1, so element 0 is chosen. An empty list makes
        /// ElementAt(0) throw, and nothing here catches it.
        /// </summary>
        public void Next(int type)
        {
            int index = -1;

            switch ((SelectorType)type)
            {
                case SelectorType.Icon:
                    index = Game.I.Me.Inventory.Kamons.IndexOf(SelectedKamon);

                    if (index == Game.I.Me.Inventory.Kamons.Count - 1)
                        index = -1;

                    // The new id goes through the SelectedKamon setter, so an inventory id missing
                    // from Config.Kamons changes nothing.
                    SelectedKamon = Game.I.Me.Inventory.Kamons.ElementAt(index + 1);
                    break;
                case SelectorType.IconColor:
                    // Icon color and background cycle independently over the same Paints list.
                    index = Game.I.Me.Inventory.Paints.IndexOf(SelectedIconColor);

                    if (index == Game.I.Me.Inventory.Paints.Count - 1)
                        index = -1;

                    SelectedIconColor = Game.I.Me.Inventory.Paints.ElementAt(index + 1);
                    break;
                case SelectorType.Background:
                    index = Game.I.Me.Inventory.Paints.IndexOf(SelectedBackgroundColor);

                    if (index == Game.I.Me.Inventory.Paints.Count - 1)
                        index = -1;

                    SelectedBackgroundColor = Game.I.Me.Inventory.Paints.ElementAt(index + 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cycles backward and wraps from the first to the last. A current value that is not found
        /// (IndexOf -1) selects the last item.
        /// </summary>
        public void Prev(int type)
        {
            int index = -1;

            switch ((SelectorType)type)
            {
                case SelectorType.Icon:
                    index = Game.I.Me.Inventory.Kamons.IndexOf(SelectedKamon);

                    // Example with 3 items: index 0 becomes 3, so element 2 is chosen. An empty
                    // list gives ElementAt(-1), which throws.
                    if (index <= 0)
                        index = Game.I.Me.Inventory.Kamons.Count;

                    SelectedKamon = Game.I.Me.Inventory.Kamons.ElementAt(index - 1);
                    break;
                case SelectorType.IconColor:
                    index = Game.I.Me.Inventory.Paints.IndexOf(SelectedIconColor);

                    if (index <= 0)
                        index = Game.I.Me.Inventory.Paints.Count;

                    SelectedIconColor = Game.I.Me.Inventory.Paints.ElementAt(index - 1);
                    break;
                case SelectorType.Background:
                    index = Game.I.Me.Inventory.Paints.IndexOf(SelectedBackgroundColor);

                    if (index <= 0)
                        index = Game.I.Me.Inventory.Paints.Count;

                    SelectedBackgroundColor = Game.I.Me.Inventory.Paints.ElementAt(index - 1);
                    break;
                default:
                    break;
            }
        }

        public void Apply()
        {
            // Nothing is saved unless the name passes ValidName; no description label is passed
            // for a message. An invalid name leaves the window open.
            if (InputFieldTextValidator.ValidName(UserNameField, null))
            {
                PlayApplyAudio();
                // The player's kamon is updated before SetKamon is emitted. SetSmallKamon runs
                // after, so the preview shows the new values.
                Game.I.Me.Kamon.KamonId = SelectedKamon;
                Game.I.Me.Kamon.IconColor = SelectedIconColor;
                Game.I.Me.Kamon.BackgroundColor = SelectedBackgroundColor;
                GameState.Instance.Emiter.SetKamon();
                GameState.Instance.Emiter.SetName(UserNameField.text);
                SetSmallKamon();

                if (PlayerProfileController.I != null)
                {
                    // The profile view is refreshed only if one exists.
                    PlayerProfileController.I.UpdateControll();
                }

                Hide();
            }
        }

        public void OnResetPasswordClick()
        {
            // Each field is checked for emptiness first, and && runs the password rules only when
            // that check passes. The three checks are separate statements, so every field is
            // validated and can show its own message even when an earlier field fails.
            bool oldPasswordValidate = !(InputFieldTextValidator.Empty(OldPasswordInput, OldPassInputDescription)) && InputFieldTextValidator.ValidPassword(OldPasswordInput, OldPassInputDescription);
            bool newPasswordValidate = !(InputFieldTextValidator.Empty(NewPasswordInput, NewPassInputDescription)) && InputFieldTextValidator.ValidPassword(NewPasswordInput, NewPassInputDescription);
            // The confirmation must also match the new password.
            bool confirmPasswordValidate = !(InputFieldTextValidator.Empty(ConfirmPasswordInput, ConfirmPassInputDescription)) && InputFieldTextValidator.ValidPassword(ConfirmPasswordInput, ConfirmPassInputDescription) && InputFieldTextValidator.PasswordMatch(ConfirmPasswordInput, NewPasswordInput, ConfirmPassInputDescription);
            if (oldPasswordValidate && newPasswordValidate && confirmPasswordValidate)
            {
                // The request is sent only when all three fields are valid.
                SiteSocketConnection.ResetPass(OldPasswordInput.text, NewPasswordInput.text);
            }
        }
    }
}
