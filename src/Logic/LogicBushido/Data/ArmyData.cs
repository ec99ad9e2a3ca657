/*
 * A player's army, holding units and cards keyed by string id plus an item list of unit unique
 * ids. The constructor creates all three collections empty, and InitArmy refills only the item
 * list.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Data
{
    public class ArmyData
    {
        private List<string> _items;

        public Dictionary<string, UnitDynamicData> PlayerUnits;

        public Dictionary<string, string> PlayerCards;

        /// <summary>
        /// Returns the backing list itself, so callers see and can change the same list.
        /// </summary>
        public List<string> Items
        {
            get { return this._items; }
        }

        public ArmyData()
        {
            this._items = new List<string>();
            this.PlayerUnits = new Dictionary<string, UnitDynamicData>();
            this.PlayerCards = new Dictionary<string, string>();
        }

        /// <summary>
        /// Clears Items and adds each given unit's UniqId in list order; PlayerUnits and
        /// PlayerCards are left unchanged.
        /// </summary>
        public void InitArmy(List<Unit> rightPlayerUnits)
        {
            this._items.Clear();
            foreach (Unit unit in rightPlayerUnits)
            {
                this._items.Add(unit.UniqId);
            }
        }
    }
}
