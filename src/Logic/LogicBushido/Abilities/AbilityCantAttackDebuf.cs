/*
 * One-turn ability that sets its unit's targeter to NoTarget. The targeter carries this ability's
 * id and the turn and round at which the ability starts working.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Target;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCantAttackDebuf : AbilityOneTurn
    {
        public AbilityCantAttackDebuf()
            : base()
        {
        }

        protected override void OneTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The start turn and round are copied from the base fields _startWorkOnStep and
            // _startWorkOnRound.
            var targetData = new TargetData();
            targetData.SetAbilityId(Id);
            targetData.StartWorkOnTurn = _startWorkOnStep;
            targetData.StartWorkOnRound = _startWorkOnRound;

            unit.SetTargeter(TargeterType.NoTarget, targetData);
        }
    }
}
