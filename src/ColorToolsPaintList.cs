/*
 * Builds one card per paint under Root and keeps the cards keyed by paint name, so an edit redraws
 * the right card.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;

public class ColorToolsPaintList : MonoBehaviour
{
    public static ColorToolsPaintList Instance { get; private set; }
    public GameObject PaintCardPrefab;
    public Transform Root;

    /// <summary>
    /// AddCard replaces the entry for a name that is already present, and UpdateCard ignores names
    /// that have no card.
    /// </summary>
    private Dictionary<string, ColorToolsColorCard> _cards = new Dictionary<string, ColorToolsColorCard>();

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // Existing cards are removed first, so a repeated Init rebuilds the list; a deleted
        // paint's card is already destroyed.
        foreach (var existing in _cards.Values)
            if (existing != null)
                Destroy(existing.gameObject);
        _cards.Clear();
        foreach (var colorCode in ColorTools.Instance.StaticData.Paints.Keys)
        {
            AddCard(colorCode);
        }
    }

    public void AddCard(string colorCode)
    {
        var card = Instantiate(PaintCardPrefab);
        // Passing false keeps the prefab's local position and scale instead of keeping its world
        // transform under the layout parent.
        card.transform.SetParent(Root, false);
        card.GetComponent<ColorToolsColorCard>().InitColor(colorCode);
        _cards[colorCode] = card.GetComponent<ColorToolsColorCard>();
    }

    public void UpdateCard(string colorCode)
    {
        if (!_cards.ContainsKey(colorCode))
            return;

        _cards[colorCode].InitColor(colorCode);
    }
}
