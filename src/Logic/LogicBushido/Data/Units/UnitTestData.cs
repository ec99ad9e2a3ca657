/*
 * Pairs two Unit instances with string-to-int maps named UnitDeath and UnitMove.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.Units
{
    public class UnitTestData
    {
        public Unit FirstUnit;
        public Unit SecondUnit;

        public Dictionary<string, int> UnitDeath;
        public Dictionary<string, int> UnitMove;

        /// <summary>
        /// Creates both units and both maps so none of the four fields starts null.
        /// </summary>
        public UnitTestData()
        {
            FirstUnit = new Unit();
            SecondUnit = new Unit();

            UnitDeath = new Dictionary<string, int>();
            UnitMove = new Dictionary<string, int>();
        }
    }
}
