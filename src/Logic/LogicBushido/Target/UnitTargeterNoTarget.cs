using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// No target at all: the unit is confused or may not attack.
    /// </summary>
    public class UnitTargeterNoTarget : UnitTargeter
    {
        public UnitTargeterNoTarget(TargetData data) : base(data)
        {
        }

        public override List<string> GetAvailableTargets()
        {
            return new List<string>();
        }
    }
}
