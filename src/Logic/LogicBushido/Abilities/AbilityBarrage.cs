/*
 * Hands a barrage to GameController as a Barrage action, with the owner as attacker and the target
 * unit as defender. The action resolves all of its effects.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBarrage : AbilityInstant
    {
        public AbilityBarrage() : base()
        {

        }
        
        protected override void InstantDo()
        {
            // Only the two unit ids are set in KickActionParams; the other fields keep their
            // defaults.
            GameController.ExecuteAction(ActionType.Barrage, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });
        }
    }
}
