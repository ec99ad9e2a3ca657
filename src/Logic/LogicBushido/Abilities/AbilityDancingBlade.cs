/*
 * One-shot ability that runs the DancingBlade action with this ability's unit as attacker and its
 * chosen target as defender; the action does the movement.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// move back enemy in not occupied cell
    /// </summary>
    public class AbilityDancingBlade : AbilityInstant
    {
        public AbilityDancingBlade() : base()
        {
        }

        protected override void InstantDo()
        {
            // Both ids come from the ability's own data.
            KickActionParams param = new KickActionParams()
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            };

            GameController.ExecuteAction(ActionType.DancingBlade, param);
        }
    }
}
