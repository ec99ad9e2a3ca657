/*
 * Instantly runs an IdzanamyGift action from the owner against the target. If that leaves the
 * target not live, the owner regains at most one Toughness.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityIdzanamyGift : AbilityInstant
    {
        public AbilityIdzanamyGift()
        {
        }

        protected override void InstantDo()
        {
            ActionKickUnit.KickActionParams kickActionParams = new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };
            GameController.ExecuteAction(ActionType.IdzanamyGift, kickActionParams);
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId);
            if (unit != null && !unit.IsLive)
            {
                var attacker = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
                var fullToughness = attacker.GetGameStat("Toughness");
                var toughnessNow = GameState.Instance.CurrentRoom.GetStatForUnit(attacker.UniqId, "Toughness");
                // The gap is the room's stored Toughness minus the attacker's game stat, capped at
                // 1: room 4 and unit 2 give a gap of 2 and a gain of 1, while a gap of 0 or less
                // gives nothing.
                var toughness = toughnessNow - fullToughness;
                var chargeToughness = toughness <= 1 ? toughness : 1;
                if (attacker.IsLive && chargeToughness > 0)
                {
                    attacker.ChangeGameStat("Toughness", chargeToughness);
                    // The gain is shown as flying heal text over the attacker's hex.
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.FlyText, chargeToughness,
                            GameState.Instance.DynamycMap.GetUnitHex(attacker), ImageTypeE.Heal);
                }
            }
        }
    }
}
