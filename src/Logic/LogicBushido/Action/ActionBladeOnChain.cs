/*
 * A single two-dice attack roll hits up to two enemies within 3 hexes of the attacker. Enemy hexes
 * farther than 3 away are removed, and if more than two remain, the first two in list order are
 * kept. Each target takes the roll's ActivePoints, and the roll is not saved on the unit. The
 * first target is animated as the main Aby target and goes through EndAttackAction; the others go
 * through EndAttackSingleUnit. With no enemy in range nothing happens, not even the end-of-attack
 * handling.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionBladeOnChain : ActionKickUnit
    {
        public ActionBladeOnChain(ActionType type, object data) : base(type, data)
        {
        }
        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Aby);
        }

        protected override void KickUnitDo()
        {
            Unit unit;
            unit = GameState.Instance.DynamycMap.GetUnitByUniqId(_attackUnit.UniqId);
            Hex unitHex = GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId);
            var enemyUnitHexForUnit = GameState.Instance.DynamycMap.GetEnemyUnitHexForUnit(unit);
            enemyUnitHexForUnit.RemoveAll(x => MapData.GetDistanceBetweenHex(unitHex, x) > 3);
            List<Hex> targetHexes = new List<Hex>();
            if(enemyUnitHexForUnit.Count > 2)
            {
                targetHexes.Add(enemyUnitHexForUnit[0]);
                targetHexes.Add(enemyUnitHexForUnit[1]);
            }
            else
            {
                targetHexes = enemyUnitHexForUnit;
            }
            if(targetHexes.Count > 0)
            {
                Dice dice = GetAndSaveAttackUnitDice(_attackUnit, _defUnit, false);
                List<string> targetIds = new List<string>();
                foreach(Hex hex in targetHexes)
                {
                    Unit unitOnHex = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
                    targetIds.Add(unitOnHex.UniqId);
                    ApplyDamage(unitOnHex, dice.ActivePoints);
                }
                // The first target is taken out of the id list so that the animation and end
                // handling treat it apart from the rest.
                string mainTargetId = targetIds[0];
                targetIds.RemoveAt(0);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation, new Pair<string, string>(unit.UniqId, mainTargetId), AttackType.Aby, targetIds);
                RecalculateMoral(dice, _attackUnit);
                EndAttackAction(_attackUnit, GameState.Instance.DynamycMap.GetUnitByUniqId(mainTargetId));
                foreach(string _uniqId in targetIds)
                {
                    EndAttackSingleUnit(GameState.Instance.DynamycMap.GetUnitByUniqId(_uniqId));
                }
            }
        }

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return new Dice(2, unit);
        }
    }
}
