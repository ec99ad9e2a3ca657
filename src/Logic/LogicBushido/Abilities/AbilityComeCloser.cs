using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    /// One-shot ability that runs the ComeCloser action with this ability's unit as attacker and
    /// its chosen target as defender.
    /// </summary>
    public class AbilityComeCloser : AbilityInstant
    {
        public AbilityComeCloser()
            : base()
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

            GameController.ExecuteAction(ActionType.ComeCloser, param);
        }
    }
}
