/*
 * Ability that never asks to be deleted and, on each Do, tags its own unit with the "dummy" effect
 * keyed by the ability's Id.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityDummy : Ability
    {
        public AbilityDummy()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "dummy");
        }
    }
}
