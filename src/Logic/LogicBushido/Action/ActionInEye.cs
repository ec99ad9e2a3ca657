/*
 * A shot that sends all of its damage through the three-argument ApplyDamage overload, with the
 * flag set to true.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using System;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action{
	public class ActionInEye : ActionShootUnit
  {
		public ActionInEye(ActionType type, Object data) : base(type, data){}

        protected override void ApplyDamage(Unit unit, int damage)
        {
            // Every two-argument call in this class is redirected here.
            ApplyDamage(unit, damage, true);
        }
	}
}
