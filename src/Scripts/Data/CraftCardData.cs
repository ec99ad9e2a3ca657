/*
 * Plain data carriers that pair a crafted card's id and code, or a new unit, with a Dust amount.
 */
using System;

namespace Assets.Scripts.Data
{
    public class CraftCardData
    {
        public String cardId;
        public string cardCode;
        public Int32 Dust;
    }

    public class CraftUnitData
    {
        public Logic.LogicBushido.Data.Units.UnitDynamicData NewUnit;
        public Int32 Dust;
    }
}
