/*
 * A kick in which the attacker passes through the target. If the mirror cell of the attacker's
 * cell around the defender is fully passable, the attacker is moved there without its own move
 * animation. The landing hex is then passed to the ability-kick animation. Otherwise the kick is
 * shown in place.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionPiercingVortex : ActionKickUnit
	{
		public ActionPiercingVortex(ActionType type, object data) : base(type, data)
		{
		}

		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			// This reads the _defUnit and _attackUnit fields rather than the method's parameters.
			CellData mirror = map.GetUnitCell(_defUnit.UniqId).GetMirrorCell(map.GetUnitCell(_attackUnit.UniqId));
			if ((mirror == null) || (!map.IsFullPassability(mirror)))
			{
				base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
				return;
			}

			MakeMoveNoShow(_attackUnit, mirror.Hex);
			base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx, mirror.Hex);
		}
	}
}
