/*
 * Shows the upgrade panel for one of the player's units. Fill stores the unit id, wires the close
 * button, sets the next-level quality icon, then calls Init to draw the unit portrait and armour
 * tint, and FillWhatWeTake to show what the next level grants. FillWhatWeTake leaves the chosen
 * upgrade card id in a field so that OnEnable can redraw that card's description once the panel is
 * active. Units at level 5 get a disabled button and no reward preview.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using Assets.SocketIO.WebsocketSharp;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
	public class UpgradeController : MonoBehaviour
	{
		public Button CloseButton;
		public Button UpgradeButton;
		public Image UpgradeIcon;
		
		public Image UnitImage;
		/// <summary>
		/// Key into Game.I.Me.Army.PlayerUnits. It is set by Fill and read by Init and
		/// FillWhatWeTake, so Fill must set it before calling either of them.
		/// </summary>
		private string _uniqId;
		public ImageMaskColorChanger UnitMask;
		
		public Image StatIcon;
		public LobbyCardController LobbyCardInfo;
		public Sprite AgilitySprite;
		public Sprite TouthnessSprite;
		public Sprite ArmorSprite;

		public Text CardDescriptionText;
		public Text CardNameText;
		public Text UpgradeButtonText;
		public Text UpgradeButtonCoinsCount;

	    /// <summary>
	    /// Id of the card granted at the next level, or empty when the next level grants a stat, an
	    /// ability or nothing. OnEnable reads it to decide whether to redraw the description.
	    /// </summary>
	    private string _cardId;
	    /// <summary>
	    /// The button's label as authored in the scene. It is kept so the label can be restored
	    /// after a maximum-level unit has replaced it.
	    /// </summary>
	    private string _upgradeButtonDefaultText;
	    

		public void Fill(string uniqId)
		{
			_uniqId = uniqId;
			CloseButton.onClick.AddListener(() =>
			{
				BlurController.Instance.EnableBlur(false);
				gameObject.SetActive(false);
			});

			// The icon name is built from the lower-cased quality and the next level. For example,
			// quality Legend at level 2 gives "icon_legend_3".
			UpgradeIcon.sprite = BushidoAssetManager.Instance.GetSprite($"icon_{Game.I.Me.Army.PlayerUnits[uniqId].Quality.ToString().ToLower()}_{Game.I.Me.Army.PlayerUnits[uniqId].Level + 1}");
			Init();
			FillWhatWeTake();

			// The button is blocked when the next level would pass 5, e.g. level 5 gives
			// 6 > 5, so only levels 0 to 4 can press it.
			if (_upgradeButtonDefaultText == null)
			{
				// This runs only on the first Fill, before the text can be overwritten. A later
				// Fill for a lower-level unit can then restore the original label.
				_upgradeButtonDefaultText = UpgradeButtonText.text;
			}
			if (Game.I.Me.Army.PlayerUnits[_uniqId].Level + 1 > 5)
			{
				UpgradeButton.interactable = false;
				UpgradeButtonCoinsCount.gameObject.SetActive(false);
				UpgradeButtonText.text = "Юнит максимального уровня";
			}
			else
			{
				UpgradeButton.interactable = true;
				UpgradeButtonCoinsCount.gameObject.SetActive(true);
				UpgradeButtonText.text = _upgradeButtonDefaultText;
			}
		}

		private void FillWhatWeTake()
		{
		    // Cleared first so that OnEnable does not redraw the card of a previously shown unit
		    // when this unit's next level grants no card.
		    _cardId = string.Empty;
			var unit = Game.I.Me.Army.PlayerUnits[_uniqId];
			var currentLvl = unit.Level; 
            Helper.DeleteAllChild(CardDescriptionText.gameObject);
		    // A level-5 unit has no next level to preview, so both texts are blanked and the rest
		    // is skipped.
		    if (currentLvl == 5)
		    {
		        CardDescriptionText.text = string.Empty;
		        CardNameText.text = string.Empty;
                return;
            }

            //Ищем параметр, который увеличится при повышении
            string selectedPerk = string.Empty;
            foreach (var perk in Game.I.Config.Units[unit.UnitCode].Stats.Keys)
            {
                // Keys are the stat name joined with a level number, so at level 2 the Armor stat
                // compares "Armor3" with "Armor2". The first stat whose next-level value is larger
                // is selected, and the loop stops there.
                if (!Game.I.Config.UnitExtraStats.ContainsKey(perk+currentLvl)) continue;
                if (Game.I.Config.UnitExtraStats[perk + (currentLvl+1)] > Game.I.Config.UnitExtraStats[perk + (currentLvl)])
                {
                    selectedPerk = perk;
                    break;
                }
            }
            // The preview follows a fixed priority: a stat increase wins, then an upgrade card for
            // the next level, then an ability for the next level.
            if (!selectedPerk.IsNullOrEmpty())
            {
                LobbyCardInfo.gameObject.SetActive(false);
                StatIcon.gameObject.SetActive(true);
                CardDescriptionText.text = string.Empty;
                CardNameText.text = string.Empty;
                // Only Agility, Toughness and Armor have sprites. Any other selected stat leaves
                // StatIcon showing its previous sprite.
                switch (selectedPerk)
                {
                    case "Agility":
                        StatIcon.sprite = AgilitySprite;
                        break;
                    case "Toughness":
                        StatIcon.sprite = TouthnessSprite;
                        break;
                    case "Armor":
                        StatIcon.sprite = ArmorSprite;
                        break;
                }
            }
            else if ( Game.I.Config.Units[unit.UnitCode].UpgradeCardsId.ContainsKey(currentLvl + 1))
            {
                LobbyCardInfo.gameObject.SetActive(true);
                StatIcon.gameObject.SetActive(false);
			    _cardId = Game.I.Config.Units[unit.UnitCode].UpgradeCardsId[currentLvl + 1];
                // This uses the inactive-object variant because the panel may still be hidden
                // here. OnEnable reruns the coroutine version once the panel is shown.
                InlineTextIcons.Instance.SetTextWithIconsOnInactive(CardDescriptionText, Helper.GetLocalizationString(Game.I.Config.Cards[_cardId].GetDescriptionCode()));
                CardNameText.text = Helper.GetLocalizationString(Game.I.Config.Cards[_cardId].GetNameCode());
            }
            else if (Game.I.Config.Units[unit.UnitCode].UpgradeAbilityId.ContainsKey(currentLvl + 1))
            {
                LobbyCardInfo.gameObject.SetActive(false);
                StatIcon.gameObject.SetActive(false);
			    CardNameText.text = Helper.GetLocalizationString(Assets.Logic.LogicBushido.Abilities.Ability.GetNameCodeByType(Game.I.Config.Units[unit.UnitCode].UpgradeAbilityId[currentLvl + 1]));
                InlineTextIcons.Instance.SetTextWithIconsOnInactive(CardDescriptionText, Helper.GetLocalizationString(Assets.Logic.LogicBushido.Abilities.Ability.GetDescriptionCodeByType(Game.I.Config.Units[unit.UnitCode].UpgradeAbilityId[currentLvl + 1])));
            }
		}

        private void OnEnable()
        {
            // StartCoroutine needs an active object, so the card text is redrawn here when the
            // panel becomes active, using the _cardId stored by FillWhatWeTake.
            if (!_cardId.IsNullOrEmpty())
            {
                StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(CardDescriptionText, Helper.GetLocalizationString(Game.I.Config.Cards[_cardId].GetDescriptionCode())));
            }
        }

        public void Init()
		{
			// Returns without drawing anything when no id has been stored or the unit is no longer
			// in the army.
			if (Helper.EmptyString(_uniqId) || !Game.I.Me.Army.PlayerUnits.ContainsKey(_uniqId))
			{
				return;
			}

		    UnitImage.sprite = BushidoAssetManager.Instance.GetSprite($"mm_{Game.I.Me.Army.PlayerUnits[_uniqId].UnitCode}");
		    var unitQuality = Helper.GetChildByName(gameObject,"ColorBase").GetComponent<Image>();
			// The quality enum's integer value indexes the configured colour list that tints the
			// "ColorBase" child.
			unitQuality.color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)Game.I.Me.Army.PlayerUnits[_uniqId].Quality]);

            UnitMask.MaskSprite = BushidoAssetManager.Instance.GetSprite($"mm_{Game.I.Me.Army.PlayerUnits[_uniqId].UnitCode}m");

			// The body, head and leg paints of the currently selected warband tint the three
			// regions of the unit's mask sprite.
			var arColor = Helper.Parse(Game.I.Config.GetColor(LobbyController.I.SelectedWarband.BasePaints.ArmorBody).HexColor);
			var arColor2 = Helper.Parse(Game.I.Config.GetColor(LobbyController.I.SelectedWarband.BasePaints.ArmorHead).HexColor);
			var arColor3 = Helper.Parse(Game.I.Config.GetColor(LobbyController.I.SelectedWarband.BasePaints.ArmorLegs).HexColor);
			UnitMask.setColors(arColor, arColor2, arColor3);
			
		}
	}
}
