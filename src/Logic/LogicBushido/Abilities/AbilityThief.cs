using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Вор. (Thief)
    ///     Этот юнит крадет мораль противника в начале каждого раунда. 1 мораль украдена у противника.
    ///     Присвойте 1 мораль к игровой любому юниту, который не имеет павшего генерала.
    /// </summary>
    internal class AbilityThief: AbilityOnceOnTurn
    {
        /// <summary>
        /// Never deleted, so it fires every turn for the whole battle.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override  void OnceOnTurnDo()
        {
            // The unit may already be gone from the map; in that case nothing is granted.
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit == null)
            {
                return;
            }

            // One morale is taken from the enemy, when it has any, and one is added to this side.
            var enemyId = GameState.Instance.CurrentRoom.GetAnotherUserId(unit.OwnerId);
            if (GameState.Instance.CurrentRoom.GetUserMoral(enemyId) > 0)
            {
                GameState.Instance.CurrentRoom.AddMoral(-1, enemyId);
            }
            AddMoral(unit, 1);
        }
    }
}
