/*
 * Replaces the whole kick flow with a one-sided strike. Only the attacker rolls, and its active
 * points hit the defender. They also hit an enemy standing on the attacker cell's mirror of the
 * defender cell. Only the attacker's morale is recalculated, and every unit that was struck gets
 * its end-of-attack handling.
 */
using System;
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionComeCloser : ActionKickUnit
    {
        public ActionComeCloser(ActionType type, Object data) : base(type, data) {}

        protected override void KickUnitDo()
        {
            // No defender dice are rolled. The defender cannot parry or strike back.
            var aDice = GetAndSaveAttackUnitDice(_attackUnit, _defUnit, true);
            var mirrorCell = map.GetUnitCell(_attackUnit.UniqId).GetMirrorCell(map.GetUnitCell(_defUnit.UniqId));
            List<string> uniqIds = new List<string>();
            // The defender takes the full active points. No subtraction is made.
            ApplyDamage(_defUnit, aDice.ActivePoints);
            // Friendly units on that cell are skipped. Only an enemy of the attacker is added as
            // an extra target.
            if (map.IsUnitOnCell(mirrorCell) && map.GetUnitOnCell(mirrorCell).IsEnemy(_attackUnit))
            {
                var unit = map.GetUnitOnCell(mirrorCell);
                uniqIds.Add(unit.UniqId);
                ApplyDamage(unit, aDice.ActivePoints);
            }
           
            // A single animation covers the defender and every extra target.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.MultipleTargetKickAnimation,
                    new Pair<string, string>(_attackUnit.UniqId, _defUnit.UniqId), AttackType.Aby,uniqIds);

            RecalculateMoral(aDice, _attackUnit);
            // The defender is fetched again by id from the map rather than reused from the field.
            EndAttackAction(_attackUnit, GameState.Instance.DynamycMap.GetUnitByUniqId(_defUnit.UniqId));
            // Each extra target gets its own end-of-attack step, separate from the main pair.
            foreach (var uniqId in uniqIds)
            {
                EndAttackSingleUnit(GameState.Instance.DynamycMap.GetUnitByUniqId(uniqId));
            }
        }
    }
}
