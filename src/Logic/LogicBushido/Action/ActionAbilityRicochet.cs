/*
 * A shot that can ricochet. After the normal shot animation, a hit with positive damage also deals
 * 1 damage to another live enemy of the attacker's owner. If that unit is no longer alive, UnitDie
 * is called for it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionAbilityRicochet : ActionShootUnit
    {
        public ActionAbilityRicochet(ActionType type, object data) : base(type, data)
        {
        }

        protected override void AnimateShoot(Unit attackUnit, Unit defUnit, int damage)
        {
            // The base shot is resolved first; the ricochet only adds to it.
            base.AnimateShoot(attackUnit, defUnit, damage);

            if (damage > 0)
            {
                List<Unit> otherEnemy = GameState.Instance.DynamycMap.GetEnemyLiveUnitsForUser(attackUnit.OwnerId);
                // The main target is removed by unique id, so the ricochet cannot hit it again.
                otherEnemy.RemoveAll(x => x.UniqId.Equals(defUnit.UniqId));
                if (otherEnemy.Count > 0)
                {
                    // The first unit in the list's order is chosen, not the closest one; with no
                    // other enemy the ricochet does nothing.
                    Unit unit = otherEnemy.First();
                    ApplyDamage(unit, 1);

                    // Death is checked right after the extra point of damage.
                    if (!unit.IsLive)
                    {
                        UnitDie(unit);
                    }
                }
            }
        }
    }
}
