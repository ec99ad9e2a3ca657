/*
 * Never asks to be removed. When it runs, it finds the unit currently attacking and runs the
 * Cautious action with that unit as attacker and this ability's unit as defender.
 */
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCautious : AbilityOnceOnTurn
    {
        public AbilityCautious()
            : base()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override void OnceOnTurnDo()
        {
            GameState.Instance.ViewUpdater.DebugLog("AbilityCautions");
            // A unit in the Kick state comes first; the shooting unit is used only when no unit is
            // kicking.
            var attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Kick);
            if (attackUnit == null)
            {
                attackUnit = GameState.Instance.DynamycMap.GetUnitWithState(UnitState.Shoot);
            }

            // Nothing happens when no unit is attacking.
            if (attackUnit == null)
            {
                return;
            }

            // This ability's unit is the defender here, the reverse of the kick-style abilities.
            KickActionParams param = new KickActionParams()
            {
                defenderUnitUniqId = Data.UnitUniqId,
                attackerUnitUniqId = attackUnit.UniqId,
            };

            Core.GameController.ExecuteAction(Action.ActionType.Cautious, param);
        }
    }
}
