/*
 * Moves damage from the covered unit onto this ability's unit. It plays a hail animation, runs
 * JustDamage against this unit with the covered unit's AvoidDamage as the amount, then resets that
 * value to zero.
 */
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCoverDebuff : Ability
    {
        public AbilityCoverDebuff()
            : base()
        {
        }

        public override void Do()
        {
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);

            var targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            KickActionParams param = new KickActionParams();

            param.defenderUnitUniqId = Data.UnitUniqId;
            // The amount is read before the reset; reversing the two steps would pass 0.
            param.param1 = targetUnit.AvoidDamage;

            targetUnit.AvoidDamage = 0;

            // No attacker is set; only the defender and the amount are given.
            Core.GameController.ExecuteAction(Action.ActionType.JustDamage, param);
        }

        public override bool IsNeedToDelete()
        {
            // Removal happens when the turn passes _currentStep or when this ability's unit dies.
            return (GameState.Instance.CurrentRoom.TurnNo > _currentStep || !GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId).IsLive);
        }
    }
}
