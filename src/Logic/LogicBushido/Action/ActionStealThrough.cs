using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// A move, not a strike: the unit slips past the chosen enemy to the hex right behind it, if
    /// that hex is free. No dice are rolled, the enemy is not hurt and the move costs no agility,
    /// so the unit may go on with its turn.
    /// </summary>
    public class ActionStealThrough : ActionKickUnit
    {
        public ActionStealThrough(ActionType type, object data) : base(type, data) {}

        protected override void KickUnitDo()
        {
            // The mirror of the attacker's cell across the enemy is the hex behind the enemy.
            CellData behind = map.GetUnitCell(_defUnit.UniqId).GetMirrorCell(map.GetUnitCell(_attackUnit.UniqId));
            if (behind != null && map.IsFullPassability(behind))
            {
                MakeMoveByAbility(_attackUnit, behind.Hex);
                // The reachable hexes are worked out again from the new position.
                _currentRoom.GetAvailableMoveHexes();
            }

            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowAvailableMoveAnimation);
            if (_attackUnit.GetGameStat("Agility") == 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndRoundNo, _attackUnit.UniqId);
            }
        }
    }
}
