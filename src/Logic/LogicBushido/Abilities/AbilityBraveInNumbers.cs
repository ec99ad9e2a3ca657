/*
 * Never asks to be removed. When run, it plays a hail animation on its unit, adds the "sdb" effect
 * under this ability's id, and refreshes the ability's view.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBraveInNumbers : Ability
    {
        public AbilityBraveInNumbers()
            : base()
        {
        }

        /// <summary>
        /// Always false, so the effect is added again whenever Do is called.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            unit.AddEffect(Id, "sdb");
            ApplyViewForAbility();
        }
    }
}
