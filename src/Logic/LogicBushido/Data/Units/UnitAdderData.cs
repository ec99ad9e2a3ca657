/*
 * Bundles what placing one unit needs: its hex, a direction, its dynamic data, an owner id and a
 * Hard value.
 */
using System;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Data.Units
{
    public class UnitAdderData
    {
        public Hex UnitHex;
        public int UnitDirection;
        public UnitDynamicData UnitDynamic;
        public String OwnerId;
        public int Hard;
    }
}
