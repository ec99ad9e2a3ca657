/*
 * Instantly grants the owner one Toughness, raising both the room's per-unit extra stat and the
 * unit's own game stat by 1 so the gap between the two values stays the same. It plays a hail
 * animation first and refreshes the unit view last.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    class AbilityFirstBlood : AbilityInstant
    {
        public AbilityFirstBlood()
        {            
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, Data.UnitUniqId);
            GameState.Instance.CurrentRoom.AddExtraStat(unit.UniqId, "Toughness", 1);
            unit.ChangeGameStat("Toughness", 1);
            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.UpdateUnitView, unit.UniqId);
        }
    }
}
