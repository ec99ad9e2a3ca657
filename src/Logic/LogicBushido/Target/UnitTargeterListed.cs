using System.Collections.Generic;

namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// Only the listed units (an opportunity strike at the mover, a taunter).
    /// </summary>
    public class UnitTargeterListed : UnitTargeter
    {
        public UnitTargeterListed(TargetData data) : base(data)
        {
        }

        public override List<string> GetAvailableTargets()
        {
            return new List<string>(_data.AvailableTargets);
        }
    }
}
