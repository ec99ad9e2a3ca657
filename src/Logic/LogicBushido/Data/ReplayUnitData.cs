/*
 * Groups a unit, its dynamic data and the hex it stands on for a replay, using plain get and set
 * properties with no checks or copying.
 */
namespace Assets.Logic.LogicBushido.Data
{
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;

    public class ReplayUnitData
    {
        /// <summary>
        /// All three fields stay null after construction until they are assigned, so readers must
        /// handle null.
        /// </summary>
        private Hex _currentHex;
        private Unit _unit;
        private UnitDynamicData _unitDynamic;

        public ReplayUnitData()
        {
        }

        public Hex CurrentHex
        {
            get
            {
                return this._currentHex;
            }
            set
            {
                this._currentHex = value;
            }
        }

        public Unit Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
            }
        }

        public UnitDynamicData UnitDynamic
        {
            get
            {
                return this._unitDynamic;
            }
            set
            {
                this._unitDynamic = value;
            }
        }
    }
}
