/*
 * Builds a shop tile for selling one card. Fill looks up the card by the pair's Value, shows its
 * view, name and sell price, and wires Sell and Back to add or remove the pair's Key in the static
 * PreorderedCards list that every tile shares. SetPreordered and SetInInventory switch which
 * button shows, dim or restore the tile, and ask the shop to recount coins. The description is
 * loaded a frame later by a coroutine, and only while the tile is active; OnEnable retries it if
 * Fill ran while the tile was hidden.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Cards;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
  public class ShoopCardPrefab : MonoBehaviour
  {
    public CardViewController CardViewController;
    public CanvasGroup CanvasGroup;
    public Button SellButton;
    public Button BackButton;
    public Text SellButtonText;
    public Text Description;
    public Text CardName;
    public static Dictionary<string, Sprite> CardSprites;

    /// <summary>
    /// Static, so preorders stay when tiles are rebuilt; Back removes every copy of a key.
    /// </summary>
    public static List<string> PreorderedCards = new List<string>();

    /// <summary>
    /// Stays false until the description text is actually set, which lets OnEnable retry.
    /// </summary>
    private bool _descriptionInited;
    /// <summary>
    /// Empty until Fill runs, so OnEnable does nothing before then.
    /// </summary>
    private string _cardCode = string.Empty;

    private void OnEnable()
    {
      if (!_descriptionInited && _cardCode != string.Empty)
      {
        StartCoroutine("InitDescription");
      }
    }

    public void Fill(KeyValuePair<string, string> CardId)
    {
      var cardInfo = Game.I.Config.Cards[CardId.Value];
      _cardCode = CardId.Value;

      if (CardViewController != null)
      {
        CardViewController.Init(CardId.Value);
      }
      
      // cost holds the card's name localization code, which is used for CardName, not a price.
      string cost = cardInfo.GetNameCode();

      StartCoroutine("InitDescription");

      CardName.text = Helper.GetLocalizationString(cost);

      SellButton.onClick.AddListener(() =>
      {
        PreorderedCards.Add(CardId.Key);
        SetPreordered();
        Debug.Log($"Sell item");
      });

      BackButton.onClick.AddListener(() =>
      {
        PreorderedCards.RemoveAll(x => x.Equals(CardId.Key));
        SetInInventory();
        Debug.Log($"Back item");
      });
      // The sell price depends only on the card's quality.
      SellButtonText.text = Game.I.Config.CardSellPrice[cardInfo.Quality].ToString();

      // Restores the dimmed state when this card was preordered before the tile was rebuilt.
      if (!PreorderedCards.Contains(CardId.Key))
      {
        SetInInventory();
      }
      else
      {
        SetPreordered();
      }
    }

    public void SetPreordered()
    {
      ShoopController.Instance.RefreshCoinsPlusCards();
      SellButton.gameObject.SetActive(false);
      BackButton.gameObject.SetActive(true);
      CanvasGroup.alpha = 0.5f;
    }

    public void SetInInventory()
    {
      ShoopController.Instance.RefreshCoinsPlusCards();
      SellButton.gameObject.SetActive(true);
      BackButton.gameObject.SetActive(false);
      CanvasGroup.alpha = 1f;
    }

    private IEnumerator InitDescription()
    {
      // Waits one frame before checking activeInHierarchy and the config entry.
      yield return null;

      if (gameObject.activeInHierarchy && Game.I.Config.Cards.ContainsKey(_cardCode))
      {
        CardStatic cardInfo = Game.I.Config.Cards[_cardCode];
        string key = cardInfo.GetDescriptionCode();
        string desc = Helper.GetLocalizationString(key);
        // InlineTextIcons fills the text in its own coroutine, which runs on this component.
        StartCoroutine(InlineTextIcons.Instance.SetTextWithIcons(Description, desc));
        _descriptionInited = true;
      }
    }  
  }
}
