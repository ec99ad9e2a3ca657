/*
 * A kick whose attacker roll is built with 2 as the first Dice argument. The sign of the damage
 * decides the result. Positive damage hits the defender. Negative damage is a parry plus a
 * counter-hit on the attacker. Zero is a plain parry.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using System;

namespace Assets.Logic.LogicBushido.Action
{
	public class ActionPommelHit : ActionKickUnit
	{
		public ActionPommelHit(ActionType type, object data) : base(type, data)
		{
		}

		protected override Dice GetAttackUnitDice(Unit unit)
		{
			return new Dice(2, unit);
		}

		protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
		{
			if (damage > 0)
			{
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Aby);
				ApplyDamage(defUnit, Math.Abs(damage));
			}
			else if (damage < 0)
			{
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Aby);
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.SuccessKickAbility, new Pair<string, string>(defUnit.UniqId, attackUnit.UniqId), AttackType.Aby);
				ApplyDamage(attackUnit, Math.Abs(damage));
			}
			else
			{
				GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ParryAbility, new Pair<string, string>(attackUnit.UniqId, defUnit.UniqId), AttackType.Aby);
			}
		}
	}
}
