/*
 * Instantly runs a Kasirigama action with the owner as attacker and the ability's target unit as
 * defender. The kick parameters set nothing else.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHadome : AbilityInstant
    {
        public AbilityHadome()
        {
        }

        protected override void InstantDo()
        {
            GameController.ExecuteAction(ActionType.Kasirigama, new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            });
        }
    }
}
