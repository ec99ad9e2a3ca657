/*
 * Runs a Bonebreaker action from the owner against the target. If the target survives, it also
 * gets a fresh Winded debuff, created, applied, attached and shown the same way as in the other
 * Winded-applying attacks.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBonebreaker : AbilityInstant
    {
        public AbilityBonebreaker() : base()
        {

        }

        protected override void InstantDo()
        {
            GameController.ExecuteAction(ActionType.Bonebreaker, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });

            // Fetched after the action, so IsLive reflects the damage just dealt.
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            if (unit.IsLive)
            {
                // The debuff's data points at the target and carries the attacking user's id.
                AbilityData abilityData = new AbilityData();

                abilityData.UnitUniqId = unit.UniqId;
                abilityData.UserId = Data.UserId;

                var ability = AbilityFactory.GetAbility(AbilityType.Winded, abilityData);

                // Apply runs before attaching, so the debuff has an Id and turn stamps.
                ability.Apply();

                unit.ApplyAbility(ability);

                ability.ApplyViewForAbility();
            }
        }

    }
}
