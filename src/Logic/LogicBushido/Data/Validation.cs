/*
 * Static yes/no checks on an owner id, a unit id and an attack between two units.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Data
{
    public class Validation
    {
        public static bool CurrentPleerValidation(string ownerId)
        {
            // True only when the owner id equals GameState's MyId.
            if (Core.GameState.Instance.MyId.Equals(ownerId))
            {
                return true;
            }
            return false;
        }

        public static bool BaseUnitIdValidation(string unitId)
        {
            // Accepts every id, null included.
            return true;
        }

        public static bool OnKickUnitValidation(Unit attackUnit, Unit targetUnit)
        {
            if (attackUnit == null || targetUnit == null)
                return false;
            // All over an empty target list is true, so a unit with no possible targets fails this
            // check.
            if (attackUnit.GetPossibleTarget().All(x => x != targetUnit.UniqId))
            {
                return false;
            }

            return true;
        }
    }
}
