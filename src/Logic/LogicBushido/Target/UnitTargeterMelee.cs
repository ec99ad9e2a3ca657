using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// Melee targets only, while the ability that forced melee stays on the unit.
    /// </summary>
    public class UnitTargeterMelee : UnitTargeter
    {
        public UnitTargeterMelee(TargetData data) : base(data)
        {
        }

        public override List<string> GetAvailableTargets()
        {
            return GetMeleeTargets();
        }
    }
}
