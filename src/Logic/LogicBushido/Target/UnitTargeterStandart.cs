using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Target
{
    /// <summary>
    /// The default: melee targets, and for a ranged unit also every enemy it can see (a ranged
    /// unit still strikes in melee an enemy next to it).
    /// </summary>
    public class UnitTargeterStandart : UnitTargeter
    {
        public UnitTargeterStandart(TargetData data) : base(data)
        {
        }

        public override bool IsNeedToReset(Unit unit)
        {
            return false;
        }

        public override List<string> GetAvailableTargets()
        {
            var result = GetMeleeTargets();
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_data.UnitId);
            if (unit != null && unit.IsRange)
            {
                result = result.Union(GetShootTargets()).ToList();
            }
            return result;
        }
    }
}
