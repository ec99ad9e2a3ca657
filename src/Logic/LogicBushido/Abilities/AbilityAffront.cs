/*
 * Provides the values that the inherited AbilityMoveUnitOnDirection logic reads: a range of 3
 * hexes and a direction pointing from the owner's hex toward the target unit's hex.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAffront : AbilityMoveUnitOnDirection
    {
        public AbilityAffront() : base()
        {

        }

        protected override int RangeForMove
        {
            get
            {
                return 3;
            }
        }

        protected override int Direction
        {
            get
            {
                // Computed on every read from the two units' current hexes, so it follows
                // whichever unit has moved.
                return Utils.GetNewDirection(GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId), GameState.Instance.DynamycMap.GetUnitHex(Data.TargetUnitUniqId));
            }
        }

        public override int GetDirection(Unit unit)
        {
            // Ignores the unit argument and always uses the owner-to-target direction.
            return Direction;
        }
    }
}
