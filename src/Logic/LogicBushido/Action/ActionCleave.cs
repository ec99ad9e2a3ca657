/*
 * A kick ability that can hit a second enemy. On a winning roll it looks at the cell that is the
 * defender cell's mirror of the attacker cell. If an enemy of the attacker stands there, both the
 * defender and that unit take the full damage, and one multi-target animation is queued. In every
 * other case, including a parry or a tie, it falls back to the ordinary Abx kick-ability
 * resolution.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionCleave : ActionKickUnit
    {
        public ActionCleave(ActionType type, Object data) : base(type, data)
        {
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // Only a positive roll difference can carry over to the second unit. Zero or negative
            // results go to the normal resolution below.
            if (damage > 0)
            {
                var harvestUnitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
                var attackerUnitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
                var mirrorCell = harvestUnitCell.GetMirrorCell(attackerUnitCell);
                // The null check comes before the occupancy and enemy checks. An edge cell with no
                // mirror simply fails the condition.
                if (mirrorCell != null && GameState.Instance.DynamycMap.IsUnitOnCell(mirrorCell) && 
                    GameState.Instance.DynamycMap.GetUnitOnCell(mirrorCell).IsEnemy(attackUnit))
                {
                    var uniqIds = new List<string>();
                    var unit = GameState.Instance.DynamycMap.GetUnitOnCell(mirrorCell);
                    uniqIds.Add(unit.UniqId);
                    // With damage 2, both the defender and the unit behind it lose 2. Math.Abs on
                    // the defender's share changes nothing, because damage is already positive
                    // here.
                    ApplyDamage(unit, damage);
                    ApplyDamage(defUnit, Math.Abs(damage));
                    // The second unit's id goes in the extra-targets list, while the pair holds
                    // the attacker and the primary defender.
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation,new Pair<string,string>(attackUnit.UniqId,defUnit.UniqId),AttackType.Abx,uniqIds); 
                    // Only the second unit is checked for death here.
                    if (!unit.IsLive)
                    {
                        UnitDie(unit);
                    }
                }
                else
                {
                    base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
                }
            }
            else
            {
                 base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
            }
        }
    }
}
