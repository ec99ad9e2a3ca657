/*
 * Picks one of several bar layouts for a unit and forwards health and stat updates to it. Init
 * reads the unit's stat named by Stat, preferring the current room's value, and uses it as a
 * 1-based index into Agregators.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class HealthBarController : MonoBehaviour
    {
        public List<RefresherAgregator> Agregators;
        public BarEnum Stat;

        private RefresherAgregator _currentAgregator;

        public void Init(Unit unit)
        {
            var stat = unit.GetGameStat(Stat.ToString());

            if (GameState.Instance.CurrentRoom != null)
            {
                stat = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, Stat.ToString());
            }

            // A stat of 0 leaves the previously shown aggregator untouched. Otherwise the old one
            // is hidden; for example, stat 3 activates Agregators[2].
            if (stat == 0) return;

            if (_currentAgregator != null)
            {
                _currentAgregator.gameObject.SetActive(false);
            }
            _currentAgregator = Agregators[stat - 1];
            _currentAgregator.gameObject.SetActive(true);

            _currentAgregator.RefreshHealth(unit);
        }

        public void Refresh(Unit unit)
        {
            // Refresh and ChangeGameStat do nothing until Init has picked an aggregator.
            if (_currentAgregator == null)
                return;

            _currentAgregator.RefreshHealth(unit);
        }

        public void ChangeGameStat(string stat, int value)
        {
            if (_currentAgregator == null)
                return;

            _currentAgregator.ChangeStat(stat, value);
        }
    }
}
