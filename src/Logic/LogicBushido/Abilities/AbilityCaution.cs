/*
 * One-shot ability that plays one HailMany animation over all of the user's allied units. It then
 * gives every live ranged enemy a CautionDeBuff.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;
using System.Linq;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCaution : AbilityInstant
    {
        public AbilityCaution()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var allEnemyUnit = GameState.Instance.DynamycMap.GetAllEnemyUnit(Data.UserId);
            var allAllyUnit = GameState.Instance.DynamycMap.GetAllAllyUnit(Data.UserId);

            // The ally ids are projected into a list so that a single animation covers all of
            // them.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.HailMany, allAllyUnit.Select(x => x.UniqId).ToList());
            
            foreach (var enemy in allEnemyUnit)
            {
                if (enemy.IsLive && enemy.IsRange)
                {
                    // The debuff is placed on the enemy unit but keeps the caster's UserId.
                    var newAbility = AbilityFactory.GetAbility(AbilityType.CautionDeBuff, new AbilityData()
                    {
                        UnitUniqId = enemy.UniqId,
                        UserId = Data.UserId,
                    });
                    // Apply runs first, then the enemy takes the ability, then its view is
                    // applied.
                    newAbility.Apply();
                    enemy.ApplyAbility(newAbility);
                    newAbility.ApplyViewForAbility();
                }
            }
        }
    }
}
