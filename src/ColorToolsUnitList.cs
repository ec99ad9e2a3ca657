/*
 * Adds a card under Root for each unit in the config, skipping units flagged IgnoreForBooster.
 * Nothing is cleared first, so cards are appended.
 */
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;

public class ColorToolsUnitList : MonoBehaviour
{
    public static ColorToolsUnitList Instance { get; private set; }
    public GameObject UnitCardPrefab;
    public Transform Root;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        foreach (var unitCode in ColorTools.Instance.StaticData.Units.Keys)
        {
            if (ColorTools.Instance.StaticData.Units[unitCode].IgnoreForBooster)
                continue;

            var card = Instantiate(UnitCardPrefab);
            card.transform.SetParent(Root, false);
            card.GetComponent<ColorToolsUnitCard>().Init(unitCode);
        }
    }
}
