/*
 * Shows a confirmation window for breaking a single unit or card, or for selling all extra cards,
 * and wires the confirm button to the matching server request. Awake registers the singleton,
 * attaches an audio player and hooks both close buttons to Hide, and Start then loads the sound
 * that each confirm plays. Each Show call fills the title, description and price texts from Game.I
 * config and the player's army, then replaces the confirm handler. Exceptions in Awake and Show
 * are logged, not rethrown.
 */
using System;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using static Assets.Logic.LogicBushido.Data.GameItem;
using static Assets.Logic.LogicBushido.Data.WarbandData;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI.Lobby
{
    class SellConfirmationController : BaseWindowController
    {
		public Text TitleText;
		public Text DescriptionText;
		public Text PriceText;
		public Button CloseButton;
		public Button CloseButton2;
		public Button ConfirmButton2;
		public static SellConfirmationController Instance = null;
		private GameAudioSourceController _gameAudioSourceController;

		public SellConfirmationController()
		{
		}

	    private void Awake()
	    {
		    try
		    {
			    SellConfirmationController.Instance = this;
			    // The audio component is added to the WindowManager's object, not to this window,
			    // so it keeps working while this window is inactive.
			    _gameAudioSourceController = WindowManager.Instance.gameObject.AddComponent<GameAudioSourceController>();
			    // The window starts hidden; only Show or ShowAllExtraCards make it visible.
			    base.gameObject.SetActive(false);
			    this.CloseButton.onClick.AddListener(() => base.Hide());
			    this.CloseButton2.onClick.AddListener(() => base.Hide());
		    }
		    catch (Exception exception)
		    {
			    GameState.Instance.Logger.LogException(exception.ToString());
		    }
	    }

		private void Start()
		{
			// Start runs after Awake, so the audio component created there already exists.
			_gameAudioSourceController.Init("dead", AudioType.EffectOnce);
		}

		public void Show(GameItem.Type type, string uniqId)
		{
			try
			{
				// Any other item type leaves the title, description and price from the previous
				// Show.
				switch (type)
				{
					case GameItem.Type.UNIT:
						{
							TitleText.text = Helper.GetLocalizationString("lobby_sell_unit");
							// When the unit is part of the selected warband, a coloured warning
							// line is placed above the standard warning.
							var unitInWarband = !LobbyController.I.SelectedWarband.UniqId.Any(x => x.UniqId == uniqId)
								? string.Empty
								: "<color=#651100>" + Helper.GetLocalizationString("lobby_sell_unit_in_warband") + "</color>\n";
							DescriptionText.text = unitInWarband + string.Format(Helper.GetLocalizationString("lobby_sell_unit_warning"),
							                                                     "<b>" +
							                                                     Helper.GetLocalizationString(Game.I.Config.Units[Game.I.Me.Army.PlayerUnits[uniqId].UnitCode].Name) +
							                                                     "</b>");
							// Price is the base break price for the unit's tier and quality plus a
							// per-level coefficient for that quality times the unit's level; for
							// example, a base of 100, a coefficient of 5 and level 3 give 115.
							PriceText.text = (Game.I.Config.UnitBreakPrice[Game.I.Config.Units[Game.I.Me.Army.PlayerUnits[uniqId].UnitCode].Tier]
							                  [Game.I.Me.Army.PlayerUnits[uniqId].Quality] + Game.I.Config.UnitBreakLevelCoef[
								                  Game.I.Me.Army.PlayerUnits[uniqId].Quality] * Game.I.Me.Army.PlayerUnits[uniqId].Level).ToString();
							break;
						}
					case GameItem.Type.CARD:
						{
							TitleText.text = Helper.GetLocalizationString("lobby_sell_card");
							var cardInWarband = !LobbyController.I.SelectedWarband.Cards.Contains(uniqId)
								? string.Empty
								: "<color=#651100>" + Helper.GetLocalizationString("lobby_sell_card_in_warband") + "</color>\n";
							DescriptionText.text = cardInWarband + string.Format(Helper.GetLocalizationString("lobby_sell_card_warning"),
								"<b>" + Helper.GetLocalizationString(Game.I.Config.Cards[Game.I.Me.Army.PlayerCards[uniqId]].GetNameCode()) + "</b>");
							PriceText.text =
								Game.I.Config.CardBreakPrice[Game.I.Config.Cards[Game.I.Me.Army.PlayerCards[uniqId]].Quality].ToString();
							break;
						}
				}

				// Clearing first keeps repeated Show calls from stacking handlers, which would
				// otherwise send several requests on one click.
				this.ConfirmButton2.onClick.RemoveAllListeners();
				this.ConfirmButton2.onClick.AddListener(
					delegate
					{
						_gameAudioSourceController.Play();
						// The count includes this card itself: with three copies of the same card,
						// 3 > 2 sends it as an extra-card sale, while with two copies it is broken
						// normally.
						if (type == GameItem.Type.CARD && Game.I.Me.Army.PlayerCards.Count(x => x.Value.Equals(Game.I.Me.Army.PlayerCards[uniqId])) > 2)
						{
							GameState.Instance.Emiter.SellExtraCards(new System.Collections.Generic.List<string>() { uniqId });
						}
						else
						{
							GameState.Instance.Emiter.BreakItem(uniqId, type);
						}
						base.Hide();
					});
				base.Show();
			}
			catch (Exception exception)
			{
				// If a lookup throws before base.Show, the window stays hidden and only the log
				// records it.
				GameState.Instance.Logger.LogException(exception.ToString());
			}
		}

	    /// <summary>
	    /// Unlike Show, this has no try/catch, and the caller's action does the selling; the window
	    /// only shows the dust amount and hides after invoking it.
	    /// </summary>
	    public void ShowAllExtraCards(int dust, Action actionOnSell)
	    {
		    TitleText.text = Helper.GetLocalizationString("confirmation_sell_extra_cards_title");
		    DescriptionText.text = Helper.GetLocalizationString("confirmation_sell_extra_cards_description");
		    PriceText.text = dust.ToString();
		    ConfirmButton2.onClick.RemoveAllListeners();
		    ConfirmButton2.onClick.AddListener(
				delegate
				{
					_gameAudioSourceController.Play();
					actionOnSell.Invoke();
					base.Hide();
				});
			base.Show();
	    }
	}
}
