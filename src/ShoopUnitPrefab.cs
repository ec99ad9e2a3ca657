/*
 * Builds a shop tile for selling one unit. Fill loads the level and class icons from Resources by
 * path, and shows tier, sell price, a rich-text description and the quality background colour. It
 * tints the unit image with the body, head and legs paints of the selected warband. Sell and Back
 * add or remove the unit's UniqId in the static PreorderedUnits list that every tile shares.
 * SetPreordered and SetInInventory switch buttons, set alpha and make the shop recount coins.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;

public class ShoopUnitPrefab : MonoBehaviour
{
  public Image LvlIcon;
  public Image ClassIcon;
  public Text WarPointText;
  public Button SellButton;
  public Button BackButton;
  public CanvasGroup CanvasGroup;
  public Text SellButtonText;
  public Text Description;
  public Text UnitName;
  public ImageMaskColorChanger ColorChanger;

  public static List<string> PreorderedUnits = new List<string>();

  public void Fill(UnitDynamicData udd)
  {
    var unitInfo = Game.I.Config.Units[udd.UnitCode];

    // Level is zero-based but icon names start at 1, so a Rare unit at level 0 loads icon_rare_1.
    LvlIcon.sprite = Resources.Load<Sprite>($"gui/Lobby/Icons/icon_{udd.Quality.ToString().ToLower()}_{udd.Level + 1}");
    ClassIcon.sprite = Resources.Load<Sprite>($"gui/Lobby/Icons/{unitInfo.UnitClass.ToString()}");

    WarPointText.text = unitInfo.Tier.ToString();

    SellButton.onClick.AddListener(() =>
    {
      PreorderedUnits.Add(udd.UniqId);
      SetPreordered();
      Debug.Log($"Sell item");
    });

    BackButton.onClick.AddListener(() =>
    {
      PreorderedUnits.RemoveAll(x => x.Equals(udd.UniqId));
      SetInInventory();
      Debug.Log($"Back item");
    });
    // The price table is indexed by quality, then by the zero-based level.
    SellButtonText.text = Game.I.Config.UnitSellPrice[udd.Quality][udd.Level].ToString();

    // The quality name is wrapped in a colour tag from GetColorName and the level is shown plus
    // one, so Epic at level 2 gets blue and 3.
    Description.text = $"<color={GetColorName(udd.Quality)}>{udd.Quality.ToString()}</color> юнит, прокаченный до <b>{(udd.Level + 1).ToString()} лвла</b> ";
    // The three paint colours come from the selected warband's base paints and are parsed from
    // hex.
    Color c0 = Helper.Parse(Game.I.Config.GetColor(LobbyController.I.SelectedWarband.BasePaints.ArmorBody).HexColor);
    Color c1 = Helper.Parse(Game.I.Config.GetColor(LobbyController.I.SelectedWarband.BasePaints.ArmorHead).HexColor);
    Color c2 = Helper.Parse(Game.I.Config.GetColor(LobbyController.I.SelectedWarband.BasePaints.ArmorLegs).HexColor);

    UnitName.text = Helper.GetLocalizationString(unitInfo.Name);
    // Quality is cast to int to index UnitQualityColors, so that list has to follow the enum's
    // order.
    Helper.GetChildByName(gameObject, "ColorBase").GetComponent<Image>().color = Helper.Parse(Game.I.Config.UnitQualityColors[(int)udd.Quality]);

    // Images for the unit code are set first, then the three tints are applied.
    ColorChanger.setImages(unitInfo.UnitCode);
    ColorChanger.setColors(c0, c1, c2);

    if (!PreorderedUnits.Contains(udd.UniqId))
    {
      SetInInventory();
    }
    else
    {
      SetPreordered();
    }
  }

  /// <summary>
  /// The Sell button is hidden and the tile drops to half opacity until Back is pressed.
  /// </summary>
  public void SetPreordered()
  {
    ShoopController.Instance.RefreshCoinsPlusUnits();
    SellButton.gameObject.SetActive(false);
    BackButton.gameObject.SetActive(true);
    CanvasGroup.alpha = 0.5f;
  }

  public void SetInInventory()
  {
    ShoopController.Instance.RefreshCoinsPlusUnits();
    SellButton.gameObject.SetActive(true);
    BackButton.gameObject.SetActive(false);
    CanvasGroup.alpha = 1f;
  }

  /// <summary>
  /// Maps quality to a rich-text colour name; any value not listed falls back to grey.
  /// </summary>
  private string GetColorName(Quality quality)
  {
    switch (quality)
    {
      case Quality.Common: return "grey";
      case Quality.Rare: return "green";
      case Quality.Epic: return "blue";
      case Quality.Legend: return "orange";
      default: return "grey";
    }
  }
}
