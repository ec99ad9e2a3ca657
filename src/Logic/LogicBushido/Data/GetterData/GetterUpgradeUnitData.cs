/*
 * The upgraded unit's data, together with the player's current coin count.
 */
using Assets.Logic.LogicBushido.Data.Units;
namespace Assets.Logic.LogicBushido.Data.GetterData
{
    public class GetterUpgradeUnitData
    {
        public UnitDynamicData UpgradedUnit;
        public int CurrentCoins;
    }
}
