/*
 * Resolves a kick as an Abx ability attack and then swaps the two units' places. The defender
 * moves onto the attacker's old hex and the attacker onto the defender's old hex, and each unit
 * moves only if it is still alive after the blow.
 */
using System;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionCapture : ActionKickUnit
    {
        public ActionCapture(ActionType type, Object data) : base(type, data)
        {
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // Both cells are read before AnimateKickAbility. The moves then target the positions
            // the units held before any damage was applied.
            var defUnitCell = map.GetUnitCell(_defUnit.UniqId);
            var unitCell = map.GetUnitCell(attackUnit.UniqId);
            base.AnimateKickAbility(attackUnit,defUnit,damage, AttackType.Abx);
            if (defUnit.IsLive)
            {
                MakeMoveByAbility(defUnit, unitCell.Hex);
            }
            if (attackUnit.IsLive)
            {
                MakeMoveByAbility(attackUnit, defUnitCell.Hex);
            }
        }
    }
}
