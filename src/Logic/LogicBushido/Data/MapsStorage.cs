/*
 * Holds the static map list, empty at first, and looks maps up by name.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Data
{
    public class MapsStorage
    {
        #region Поля

        public List<MapStatic> Maps;

        #endregion
        public MapsStorage()
        {
            Maps = new List<MapStatic>();
        }

        /// <summary>
        /// Returns the first map whose Name matches exactly, or null if none does.
        /// </summary>
        public MapStatic GetMapByName(string name)
        {
            return Maps.FirstOrDefault(x => x.Name == name);
        }

    }
}
