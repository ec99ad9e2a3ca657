/*
 * After the normal Abx ability animation, a hit that leaves the defender alive at once triggers a
 * DumbKick against the same defender, with param1 of 2 and attack type Aby.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionBarrage : ActionKickUnit
    {
        public ActionBarrage(ActionType type, object data) : base(type, data)
        {
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }

        protected override void AnimateKickAbility(Unit attackUnit, Unit defUnit, int damage, AttackType type, Hex hexToMove = null)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, type, hexToMove);
            // There is no follow-up when damage is zero or negative, or when the first hit killed
            // the defender.
            if(damage > 0 && defUnit.IsLive)
            {
                object obj = new KickActionParams
                {
                    attackerUnitUniqId = attackUnit.UniqId,
                    defenderUnitUniqId = defUnit.UniqId,
                    param1 = 2,
                    attackType = AttackType.Aby
                };
                GameController.ExecuteAction(ActionType.DumbKick, obj);
            }
        }
    }
}
