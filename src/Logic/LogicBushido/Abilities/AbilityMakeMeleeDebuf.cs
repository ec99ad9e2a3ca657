/*
 * For one round, switches its unit to the melee targeter and queues an available-move refresh. The
 * targeter receives a TargetData stamped with this ability's id and its start turn and round.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Target;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMakeMeleeDebuf : AbilityOneRound
    {
        #region Overrides of AbilityOneRound

        protected override void OneRoundDo()
        {
            var currentUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // SetAbilityId ties the targeter data to this ability; the start turn and round come
            // from the ability's own fields.
            TargetData data = new TargetData();
            data.SetAbilityId(Id);
            data.StartWorkOnTurn = _startWorkOnStep;
            data.StartWorkOnRound = _startWorkOnRound;
            currentUnit.SetTargeter(TargeterType.Melee, data);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateAvailableMove);
        }

        #endregion
    }
}
