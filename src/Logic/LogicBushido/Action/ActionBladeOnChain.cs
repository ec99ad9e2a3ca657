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
            // Only enemies within 3 hexes can be hit.
            enemyUnitHexForUnit.RemoveAll(x => MapData.GetDistanceBetweenHex(unitHex, x) > 3);
            List<Hex> list2 = new List<Hex>();
            // More than two enemies in range: the first two in the list are taken. Two or fewer:
            // all are used.
            if(enemyUnitHexForUnit.Count > 2)
            {
                list2.Add(enemyUnitHexForUnit[0]);
                list2.Add(enemyUnitHexForUnit[1]);
            }
            else
            {
                list2 = enemyUnitHexForUnit;
            }
            if(list2.Count > 0)
            {
                // One roll, not saved, deals the same damage to every target.
                Dice dice2 = GetAndSaveAttackUnitDice(_attackUnit, _defUnit, false);
                List<string> list3 = new List<string>();
                foreach(Hex hex in list2)
                {
                    Unit unitOnHex = GameState.Instance.DynamycMap.GetUnitOnHex(hex);
                    list3.Add(unitOnHex.UniqId);
                    ApplyDamage(unitOnHex, dice2.ActivePoints);
                }
                // The first target is the main one for the animation and EndAttackAction; the rest
                // go as extras and each ends through EndAttackSingleUnit.
                string str = list3[0];
                list3.RemoveAt(0);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation, new Pair<string, string>(unit.UniqId, str), AttackType.Aby, list3);
                RecalculateMoral(dice2, _attackUnit);
                EndAttackAction(_attackUnit, GameState.Instance.DynamycMap.GetUnitByUniqId(str));
                foreach(string _uniqId in list3)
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
