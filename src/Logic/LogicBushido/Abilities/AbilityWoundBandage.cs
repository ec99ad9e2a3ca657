/*
 * Lets the ability's own unit heal the target by 1 Toughness, never past the target's Toughness
 * stat stored in the room. Each heal costs the healer 1 damage through a JustDamage action. Both
 * units must be alive. When the target has nothing to restore, nothing happens at all, not even
 * the cost to the healer.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Перевязка раны.
    ///     Выберите любого раненного союзника. Добавьте +1 "Прочности" этой цели. Падение ничего не дает.
    /// </summary>
    public class AbilityWoundBandage : AbilityInstant
    {
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            var targetUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (!unit.IsLive || !targetUnit.IsLive)
            {
                return;
            }

            var toughness = targetUnit.GetGameStat("Toughness");

            var maxtoughness = GameState.Instance.CurrentRoom.GetStatForUnit(targetUnit.UniqId, "Toughness");

            var unappliedtoughness = maxtoughness - toughness;
            // For example, with a maximum of 4: current 3 gives 1; current 4 gives 0, so the
            // branch below is skipped.
            var result = unappliedtoughness <= 1 ? unappliedtoughness : 1;

            if (result > 0)
            {
                // The hail animation plays on the healer, while the heal text appears over the
                // target's hex.
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);

                targetUnit.ChangeGameStat("Toughness", result);

                GameState.Instance.ViewUpdater.AddAnimation(
                    AnimationType.FlyText, result, GameState.Instance.DynamycMap.GetUnitHex(targetUnit),
                    ImageTypeE.Heal, 0f);

                // The defender here is the healer itself, not the target, so every successful
                // bandage damages the unit that applied it.
                var parameters = new KickActionParams
                {
                    defenderUnitUniqId = unit.UniqId,
                    param1 = 1
                };
                GameController.ExecuteAction(ActionType.JustDamage, parameters, null);
            }
        }
    }
}
