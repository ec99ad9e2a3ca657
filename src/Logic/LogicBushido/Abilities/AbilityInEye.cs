/*
 * Instantly runs an InEye action with the owner as attacker and the ability's target as defender.
 * Other kick parameters keep their defaults.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityInEye : AbilityInstant
    {
        public AbilityInEye()
        {
        }

        protected override void InstantDo()
        {
            GameController.ExecuteAction(ActionType.InEye, new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            });
        }
    }
}
