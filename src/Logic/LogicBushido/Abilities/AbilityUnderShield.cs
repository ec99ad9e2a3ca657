using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Под Прикрытием.
    ///     Вы не можете атаковать в дальнем бою любой юнит, сделавший заход в рукопашную с юнитом, который защищен этой
    ///     способностью.
    /// </summary>
    public class AbilityUnderShield : Ability
    {
        /// <summary>
        /// Permanent: kept for the whole battle.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The animation is queued before the effect, so the view order follows the logic
            // order.
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);

            // The effect is attached to the unit that carries this ability.
            unit.AddEffect(Id, "cantrangeattack");
            ApplyViewForAbility();
        }
    }
}
