/*
 * Raises the target unit's Armor by up to 2, never past 5. When the unit's Armor stat stored in
 * the room has too little room for the raise, it first adds the shortfall to that stat as an extra
 * stat. It then changes the unit's current Armor and queues a hail animation and a view update.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Обмундирование. (Token: Armor)
    ///     Выберите дружественный юнит и добавьте +2 к Стойкости доспехами для этого юнита (до 5).
    /// </summary>
    public class AbilityTokenArmor : AbilityInstant
    {
        private const int Armor = 2;
        private const int MaxArmor = 5;

        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            // Dead targets and targets already at 5 or more Armor get no change and no animation.
            if (!unit.IsLive || unit.GetGameStat("Armor") >= MaxArmor)
            {
                return;
            }

            // The raise is the gap to 5, capped at 2. For example, Armor 4 gives a gap of 1, so 1
            // is applied; Armor 1 gives a gap of 4, capped to 2.
            var unAppliedArmor = MaxArmor - unit.GetGameStat("Armor");
            unAppliedArmor = unAppliedArmor <= Armor ? unAppliedArmor : Armor;

            // The room stat minus the current Armor is the headroom the room stat still allows.
            // For example, with current 2 and room 3 the headroom is 1, so a raise of 2 leaves 1
            // to add as an extra stat.
            var armor = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Armor") -
                        unit.GetGameStat("Armor");
            armor = unAppliedArmor - armor;
            if (armor > 0)
            {
                GameState.Instance.CurrentRoom.AddExtraStat(unit.UniqId, "Armor", armor);
            }

            unit.ChangeGameStat("Armor", unAppliedArmor);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.UpdateUnitView, unit.UniqId);
        }
    }
}
