/*
 * Kicks a target and then also kicks every other living enemy in the attack sector. After the base
 * kick animation, it walks the sector list and sends each unit other than the defender through the
 * inherited KickUnit path. Attack dice come from GetUnitDice(1).
 */
namespace Assets.Logic.LogicBushido.Action
{
    using System.Collections.Generic;
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Data.Units;
    using Assets.Logic.LogicBushido.Map;

    public class ActionSandSplash : ActionKickUnit
    {
        public ActionSandSplash(ActionType type, object data) : base(type, data)
        {
        }
        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // The base animation is given a fixed 2 here, not the damage value passed in.
            base.AnimateKick(attackUnit, defUnit, 2);
            // The area is the attack sector: the enemies next to both the attacker and the target.
            List<Unit> attackArea = base.map.GetEnemyUnitsInAttackSector(attackUnit, defUnit);
            foreach (Unit test in attackArea)
            {
                // The defender is skipped, so only the other sector enemies get an extra KickUnit
                // call.
                if (test.UniqId != defUnit.UniqId)
                {
                    if (test != null && test.IsLive == true)
                        KickUnit(attackUnit, test);
                }
            }
        }
        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return unit.GetUnitDice(1);
        }
    }
}
