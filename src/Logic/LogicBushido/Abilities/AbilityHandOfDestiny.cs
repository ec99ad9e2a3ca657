/*
 * Instantly deals a JustDamage action with param1 2 to a random live unit chosen by the map, with
 * no attacker set. If that unit is no longer live afterwards, available move hexes are recomputed
 * and an animation showing them is queued through AddAnimationSecond.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHandOfDestiny : AbilityInstant
    {
        public AbilityHandOfDestiny()
        {
        }

        protected override void InstantDo()
        {
            var kickParams = new ActionKickUnit.KickActionParams();
            string target = GameState.Instance.DynamycMap.GetRandomLiveUnitId();
            kickParams.defenderUnitUniqId = target;
            kickParams.param1 = 2;

            GameController.ExecuteAction(ActionType.JustDamage, kickParams);

            if (!GameState.Instance.DynamycMap.GetUnitByUniqId(target).IsLive)
            {
                // Show new available move hexes
                GameState.Instance.CurrentRoom.GetAvailableMoveHexes();
                GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowAvailableMoveAnimation);
            }
        }
    }
}
