using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The unit swoops onto its target: when it does not stand next to the target yet, it lands on
    /// the free hex next to the target that is nearest to it, then strikes as usual. The landing
    /// side is picked here, since the target's facing changes nothing in this game.
    /// </summary>
    public class ActionSwoop : ActionKickUnit
    {
        public ActionSwoop(ActionType type, object data) : base(type, data) {}

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            if (map.GetDistanceBetweenUnits(attackUnit, defUnit) > 1)
            {
                Hex attackHex = map.GetUnitHex(attackUnit.UniqId);
                CellData landing = null;
                foreach (CellData cell in map.GetUnitCell(defUnit.UniqId).AllNeighbours())
                {
                    if (!map.IsFullPassability(cell))
                    {
                        continue;
                    }
                    // On equal distances the first hex in direction order wins.
                    if (landing == null || MapData.GetDistanceBetweenHex(attackHex, cell.Hex) < MapData.GetDistanceBetweenHex(attackHex, landing.Hex))
                    {
                        landing = cell;
                    }
                }
                if (landing != null)
                {
                    MakeMoveByAbility(attackUnit, landing.Hex);
                }
            }

            base.KickUnit(attackUnit, defUnit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
