/*
 * Gives every allied unit of the owning user its own AllMoveBuff. A single group animation over
 * all allies is queued first. Then each ally gets its own fresh buff instance, applied and
 * attached, with its view shown.
 */
using System.Linq;
using Assets.Logic.LogicBushido.BuffView;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityAllMove : AbilityInstant
    {
        public AbilityAllMove() : base()
        {
             
        }

        protected override void InstantDo()
        {
            var alliesUnits = GameState.Instance.DynamycMap.GetAllyUnit(Data.UserId);

            // One HailMany animation gets all ally ids, queued before any buff is created.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.HailMany, alliesUnits.Select(x => x.UniqId).ToList());
            foreach (var unit in alliesUnits)
            {
                // Each ally needs new AbilityData, because the buff reads Data.UnitUniqId to find
                // the unit it changes.
                AbilityData abilityData = new AbilityData();
                
                abilityData.UnitUniqId = unit.UniqId;
                abilityData.UserId = Data.UserId;

                var ability = AbilityFactory.GetAbility(AbilityType.AllMoveBuff, abilityData);

                // Apply runs before ApplyAbility so that the buff has an Id and turn stamps when
                // it is attached.
                ability.Apply();

                unit.ApplyAbility(ability);
                
                ability.ApplyViewForAbility();
            }
            
            // Only the owning unit's effects are rechecked here, not each ally's.
            Unit targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            targetUnit.CheckAbilityesEffects();

        }
    }
}
