/*
 * Heals the target unit by at most one Toughness, and only when its current Toughness is 1 or
 * lower. Each heal plays a hail animation and shows flying heal text on the unit's hex.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBringToLife : AbilityInstant
    {
        public AbilityBringToLife()
            : base()
        {
        }

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            var lastToughness = unit.GetGameStat("Toughness");

            // Units above 1 Toughness are left unchanged.
            if (lastToughness > 1)
                return;

            var maxToughness = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Toughness");
            var diff = maxToughness - lastToughness;
            // The heal is capped at 1: max 4 and current 1 give diff 3 and value 1. A unit already
            // at max gives diff 0 and gets nothing.
            var value = diff <= 1 ? diff : 1;

            if (unit.IsLive && value > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);
                unit.ChangeGameStat("Toughness", value);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, value, GameState.Instance.DynamycMap.GetUnitHex(unit), ImageTypeE.Heal, 0f);
            }
        }
    }
}
