/*
 * A league's type, name code and list of map ids, which starts empty.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data
{
    public class LeagueData
    {
        #region Поля

        public int Type;
        public string NameCode;
        public List<int> AvailableMaps;

        #endregion
        public LeagueData()
        {
            AvailableMaps = new List<int>();
        }
    }
}
