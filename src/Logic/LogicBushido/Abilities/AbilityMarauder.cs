/*
 * Permanent ability that, each time Do runs, plays a hail on its unit, adds the "sdb" effect under
 * its own id and shows the ability view.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMarauder : Ability
    {
        public override bool IsNeedToDelete()
        {
            return false;
        }
        
        public override void Do()
        {
            var unitData = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(Views.AnimationType.Hail, Data.UnitUniqId);
            unitData.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }
    }
}
