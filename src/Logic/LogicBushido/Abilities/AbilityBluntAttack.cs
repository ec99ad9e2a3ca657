/*
 * Three-step melee attack. A normal UnitKick runs first. If the target survives, it gets a fresh
 * Winded debuff with its view. Last, a MoveMirrorCell action runs for the attacker, using the
 * target's cell.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBluntAttack : AbilityInstant
    {
        public AbilityBluntAttack() : base()
        {
            
        }

        protected override void InstantDo()
        {
            GameController.ExecuteAction(ActionType.UnitKick, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });

            // The target is fetched after the kick, so IsLive reflects the damage just dealt.
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (unit.IsLive)
            {
                // The new AbilityData points at the target and carries the attacker's user id.
                AbilityData abilityData = new AbilityData();

                abilityData.UnitUniqId = unit.UniqId;
                abilityData.UserId = Data.UserId;

                var ability = AbilityFactory.GetAbility(AbilityType.Winded, abilityData);

                // Apply runs before ApplyAbility so that the debuff has an Id and turn stamps when
                // it is attached.
                ability.Apply();

                unit.ApplyAbility(ability);

                ability.ApplyViewForAbility();
            }

            // Runs whether or not the target survived; the cell is read at this point, after the
            // kick.
            GameController.ExecuteAction(ActionType.MoveMirrorCell, new MirrorCellParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                Cell = GameState.Instance.DynamycMap.GetUnitCell(Data.TargetUnitUniqId)
            });
        }
    }
}
