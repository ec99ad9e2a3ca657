using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A strike that avenges the unit's wounds: the dice pool follows Toughness, and every point
    /// of Toughness the unit has lost comes back here as an attack die, so it strikes as hard as
    /// it could unhurt.
    /// </summary>
    public class ActionStrikeOfVengeance : ActionKickUnit
    {
        public ActionStrikeOfVengeance(ActionType type, object data) : base(type, data) {}

        protected override Dice GetAttackUnitDice(Unit unit)
        {
            // Example: Toughness 4 at the start and 1 now gives 3 more dice.
            int lost = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Toughness") - unit.GetGameStat("Toughness");
            return unit.GetUnitDice(lost > 0 ? lost : 0);
        }

        protected override void AnimateKick(Unit attackUnit, Unit defUnit, int damage)
        {
            base.AnimateKickAbility(attackUnit, defUnit, damage, AttackType.Abx);
        }
    }
}
