/*
 * The instant part hails the targeted unit and attaches a MoralMarkBuff to it. The buff is never
 * deleted and adds 1 morale for that unit once per turn.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMoralMark : AbilityInstant
    {
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            if (unit == null)
                return;

            GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.Hail, Data.TargetUnitUniqId);
            // UserId is the target's owner rather than the caster, so the buff is recorded under
            // the marked unit's side.
            AbilityData data = new AbilityData {UnitUniqId = unit.UniqId, UserId = unit.OwnerId};
            Ability ability = AbilityFactory.GetAbility(AbilityType.MoralMarkBuff, data);
            // The buff is applied, then attached to the unit, then its view is shown.
            ability.Apply();
            unit.ApplyAbility(ability);
            ability.ApplyViewForAbility();
        }
    }

    internal class AbilityMoralMarkBuff : AbilityOnceOnTurn
    {
        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override void OnceOnTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // This AddMoral overload takes the unit itself rather than a user id.
            GameState.Instance.CurrentRoom.AddMoral(1, unit);
        }
    }
}
