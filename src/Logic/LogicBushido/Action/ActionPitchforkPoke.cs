/*
 * A kick that pushes the target back. The attack dice come from the unit's own GetUnitDice(1).
 * After the usual ability animation, a defender that took positive damage and survived is moved to
 * the mirror cell of the attacker's cell around it, if that cell is fully passable.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionPitchforkPoke : ActionKickUnit
    {
        public ActionPitchforkPoke(ActionType type, object data) : base(type, data) { }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            // The hit is animated before any push, so the push shows after the strike.
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);

            // A miss, a parry (zero or negative damage) or a dead defender means no push.
            if (damage <= 0|| !defUnit.IsLive)
                return;

            var cardAttackUnitCell = map.GetUnitCell(_attackUnit.UniqId);
            var cardDefUnitCell = map.GetUnitCell(_defUnit.UniqId);

            // The mirror is computed around the defender's cell from the attacker's cell, using
            // the _attackUnit and _defUnit fields.
            var mirrorCellForAttacker = cardDefUnitCell.GetMirrorCell(cardAttackUnitCell);

            if (mirrorCellForAttacker == null)
                return;

            if (map.IsFullPassability(mirrorCellForAttacker))
            {
                MakeMoveByAbility(_defUnit, mirrorCellForAttacker.Hex);
            }
        }

		protected override Dice GetAttackUnitDice(Unit unit)
		{
			return unit.GetUnitDice(1);
		}
	}
}
