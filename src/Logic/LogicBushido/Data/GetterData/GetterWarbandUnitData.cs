/*
 * Unit list for the warband with the given id.
 */
using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterWarbandUnitData
    {
        public int WarbandId;
        public List<WarbandData.WarbandUnit> Units;
    }
}
