/*
 * Tracks a unit's current Toughness and Armor and pushes each value to every HealthRefresher in
 * Refreshers. RefreshHealth sets both from the unit's stats, and ChangeStat then adds changes to
 * them, so until RefreshHealth runs the changes start from 0.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;

namespace Assets.Scripts.Tools
{
  public class RefresherAgregator : MonoBehaviour
  {
    public List<HealthRefresher> Refreshers;

    private int _toufhness;
    private int _armor;
    
    public void RefreshHealth(Unit unit)
    {
      _toufhness = unit.GetGameStat("Toughness");
      _armor = unit.GetGameStat("Armor");
      
      foreach (var refresher in Refreshers)
      {
        refresher.Refresh(BarEnum.Toughness, _toufhness);
        refresher.Refresh(BarEnum.Armor, _armor);
      }
    }

    /// <summary>
    /// value is a change, not a total; any stat name other than "Toughness" goes to armor, so Armor
    /// 5 with ChangeStat("Armor", -2) shows 3.
    /// </summary>
    public void ChangeStat(string stat, int value)
    {
      if (stat.Equals("Toughness"))
      {
        _toufhness += value;
        foreach (var refresher in Refreshers)
        {
          refresher.Refresh(BarEnum.Toughness, _toufhness);
        }
      }
      else
      {
        _armor += value;
        foreach (var refresher in Refreshers)
        {
          refresher.Refresh(BarEnum.Armor, _armor);
        }
      }
    }
  }
}
