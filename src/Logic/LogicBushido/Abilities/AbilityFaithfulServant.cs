/*
 * Tags the owning unit with the effect key "sdb1" under this ability's Id each time Do runs. It
 * then refreshes the ability's view and never asks to be removed; a missing unit skips both steps.
 */
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityFaithfulServant : Ability
    {
        public AbilityFaithfulServant() { }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit == null)
                return;
            unit.AddEffect(Id, "sdb1");
            ApplyViewForAbility();
        }
    }
}
