/*
 * One-shot counterattack. It finds the unit in the Kick state, or the Target when this unit is the
 * kicker. If that opponent lives and stands adjacent, it strikes back through LastLunge, using the
 * damage from the last hit this unit took.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLastLunge : AbilityOnce
    {
        #region Overrides of AbilityOnce

        protected override void OnceDo()
        {
            Unit attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);

            if (attackUnit == null)
                return;

            // When this unit is the one kicking, its opponent is the unit marked as Target
            // instead.
            if (attackUnit.UniqId.Equals(Data.UnitUniqId))
                attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Target);

            if (!attackUnit.IsLive)
                return;

            Unit aUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The counter's strength is taken from the damage this unit received on the last hit
            // and passed along as param1.
            int damage = aUnit.GetUnitTakeDamageThLastHit();
            int range = GameState.Instance.DynamycMap.GetDistanceBetweenUnits(attackUnit, aUnit);

            // Only a distance of exactly 1 allows the lunge; any other range ends the ability
            // without an action.
            if (range != 1)
                return;
           
            var param = new ActionKickUnit.KickActionParams
                {
                    defenderUnitUniqId = attackUnit.UniqId,
                    attackerUnitUniqId = Data.UnitUniqId,
                    param1 = damage
                };
            
            GameController.ExecuteAction(ActionType.LastLunge, param);
        }

        #endregion
    }
}
