using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// The arrest: when a melee exchange of its owner ends in a draw (AbilityTasudori), the
    /// attacker seizes the target and deals it 1 damage, with no dice. It follows the strike that
    /// set it off, so it does not spend the attacker's agility itself.
    /// </summary>
    public class ActionTasudori : ActionKickUnit
    {
        private int _damage = 1;

        public ActionTasudori(ActionType type, object data) : base(type, data) {}

        protected override void KickUnit(Unit attackUnit, Unit defUnit)
        {
            if (defUnit.IsLive)
            {
                AnimateKickAbility(attackUnit, defUnit, _damage, AttackType.Abx);
            }
        }

        protected override void DropAgility(Unit attackerUnit)
        {
        }
    }
}
