using System;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Action
{
    using Assets.Logic.LogicBushido.Core;
    using Assets.Logic.LogicBushido.Data;
    using Assets.Logic.LogicBushido.Views;

    public class ActionRageSwingPushAndFollow : ActionKickUnit
    {
        public ActionRageSwingPushAndFollow(ActionType type, System.Object data)
            : base(type, data)
        {
        }
        /// <summary>
        /// Pushes an enemy target, kicks it again with param1 of 2, then moves the attacker onto
        /// the cell the target vacated.
        /// </summary>
        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKick(attackUnit, defUnit, damage);
            if (!defUnit.IsLive || !attackUnit.IsLive)
            {
                return;
            }
            var defUnitCell = GameState.Instance.DynamycMap.GetUnitCell(defUnit.UniqId);
            var attackUnitCell = GameState.Instance.DynamycMap.GetUnitCell(attackUnit.UniqId);
            var mirrorCell = defUnitCell.GetMirrorCell(attackUnitCell);
            if (defUnit.OwnerId != attackUnit.OwnerId)
            {
                // The mirror cell may be missing at the map edge.
                if (mirrorCell != null && mirrorCell.Hex != null && GameState.Instance.DynamycMap.IsFullPassability(mirrorCell))
                {
                    MakeMoveByAbility(defUnit, mirrorCell.Hex);
                }
            }
            KickActionParams par = new KickActionParams();
            par.attackerUnitUniqId = attackUnit.UniqId;
            par.defenderUnitUniqId = defUnit.UniqId;
            par.param1 = 2;
            par.attackType = AttackType.Abx;
            GameController.ExecuteAction(ActionType.UnitKick, par, null);
            // The attacker moves onto the target's original cell only once that cell has been
            // vacated.
            if (GameState.Instance.DynamycMap.IsFullPassability(defUnitCell))
            {
                this.MakeMoveByAbility(attackUnit, defUnitCell.Hex);
            }
        }
        protected override Dice GetDefenderUnitDice(Unit unit)
        {
            // The defender rolls one die fewer than usual.
            return unit.GetUnitDice(-1);
        }
        protected override Dice GetAttackUnitDice(Unit unit)
        {
            return unit.GetUnitDice(0);
        }
    }
}
