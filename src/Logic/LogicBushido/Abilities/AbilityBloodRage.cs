/*
 * Passive that is never deleted. Each Do plays a hail animation on the owner, adds the "sdb"
 * effect under this ability's Id and refreshes the buff view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBloodRage : Ability
    {
        public AbilityBloodRage() : base()
        {

        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            Unit unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            // Because the effect is keyed by this Id, every call targets the same key for this
            // instance.
            unit.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }
    }
}
