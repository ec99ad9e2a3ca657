/*
 * Permanent ability that plays a hail on its unit, adds the "sdb" effect under this ability's id
 * and shows the ability view. IsNeedToDelete is always false.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLonelyVictim : Ability
    {
        public override void Do()
        {
            var unitData = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            unitData.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }
    }
}
