/*
 * Permanent ability that plays a hail animation on its unit and adds the "sdb1" effect under this
 * ability's id. It does nothing if the unit id no longer resolves.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityKasira : Ability
    {
        public override bool IsNeedToDelete()
        {
            // Always false, so the ability stays attached.
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            if (unit == null)
                return;

            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            unit.AddEffect(Id, "sdb1");
            ApplyViewForAbility();
        }
    }
}
