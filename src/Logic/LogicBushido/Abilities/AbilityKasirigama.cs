/*
 * Resolves the Kasirigama ability at once: the acting unit attacks the target through the
 * controller's Kasirigama action type.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityKasirigama : AbilityInstant
    {
        protected override void InstantDo()
        {
            var kickParams = new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };

            GameController.ExecuteAction(ActionType.Kasirigama, kickParams);
        }
    }
}
