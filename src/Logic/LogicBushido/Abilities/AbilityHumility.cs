/*
 * Adds the effect "sdb" to the owning unit under this ability's Id each time Do runs. It then
 * refreshes the view and never asks to be removed.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHumility : Ability
    {
        public AbilityHumility()
        {
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }
    }
}
