/*
 * Restores up to maxHeal Toughness to the target, never past the unit's Toughness stat stored in
 * the room, and shows the amount as flying heal text.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Полечить. (Token: Heal)
    ///     Выберите дружественный юнит. Добавьте +2 раны к его статистике Toughness.
    /// </summary>
    public class AbilityTokenHeal : AbilityInstant
    {
        private int maxHeal = 2;

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);

            var toughness = unit.GetGameStat("Toughness");
            var maxtoughness = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Toughness");
            var unappliedtoughness = maxtoughness - toughness;
            // For example, with a maximum of 5: current 4 gives 1; current 1 gives 4, capped to 2;
            // current 5 gives 0.
            var result = unappliedtoughness <= maxHeal ? unappliedtoughness : maxHeal;

            // Dead units, and units with nothing to restore, get no change and no animation.
            if (unit.IsLive && result > 0)
            {
                unit.ChangeGameStat("Toughness", result);

                GameState.Instance.ViewUpdater.AddAnimation(
                    AnimationType.FlyText, result, GameState.Instance.DynamycMap.GetUnitHex(unit), ImageTypeE.Heal, 0f);
            }
        }
    }
}
