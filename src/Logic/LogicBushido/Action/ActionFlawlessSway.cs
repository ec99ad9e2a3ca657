/*
 * Strikes every enemy next to the attacker at once with a fixed two-dice roll, with no defender
 * roll and no retaliation. If no enemy is adjacent, KickUnitDo does nothing. That means no damage,
 * no animation and no end-of-attack step. The first enemy found becomes the primary target in the
 * animation and end-of-attack call, and the rest are extra targets. Afterwards the attacker's
 * agility is set to zero instead of following the base rule.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionFlawlessSway : ActionKickUnit
    {
        public ActionFlawlessSway(ActionType type, Object data) : base(type, data) {}

        protected override void KickUnitDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_attackUnit.UniqId);
            var cell = GameState.Instance.DynamycMap.GetUnitCell(unit.UniqId);
            var cells = GameState.Instance.DynamycMap.GetNeighboursEnemy(unit, cell);
            // The list is non-empty inside this branch, so reading ids[0] below is always valid.
            if (cells.Count > 0)
            {
                //Dice = 2だから予めGET
                Dice aDice = GetAndSaveAttackUnitDice(_attackUnit, _defUnit,false); 
                // With neighbours a, b and c, ids becomes a, b, c. The pair is then attacker and
                // a, and the extra list becomes b and c.
                List<string> ids = new List<string>();
                foreach (var cd in cells)
                {
                    var u = GameState.Instance.DynamycMap.GetUnitOnCell(cd);
                    ids.Add(u.UniqId);
                    // Every neighbour takes the same active points from one roll.
                    ApplyDamage(u, aDice.ActivePoints);
                }

                //最初のIDはdef、そして配列で一番最初を消す
                var defIds = ids[0];
                ids.RemoveAt(0);

                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation,new Pair<string,string>(unit.UniqId,defIds),AttackType.Abx,ids); 
                
                // Morale is recalculated only for the attacker, because no defender roll exists.
                RecalculateMoral(aDice, _attackUnit);
                EndAttackAction(_attackUnit, GameState.Instance.DynamycMap.GetUnitByUniqId(defIds));
                foreach (var id in ids)
                {
                    EndAttackSingleUnit(GameState.Instance.DynamycMap.GetUnitByUniqId(id));
                }
            }
        }
        /// <summary>
        /// Fixed at two dice whatever the unit's own stats are.
        /// </summary>
        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return new Dice(2, unit);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit,defUnit,damage, AttackType.Abx);
        }

        /// <summary>
        /// Sets Agility to exactly 0 rather than lowering it.
        /// </summary>
        protected override void DropAgility(Unit attackerUnit)
        {
            attackerUnit.SetGameStat("Agility", 0);
        }
    }
}
