using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;
using System.Linq;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Дерзость. (WE LOSE!)
    ///     Когда этот юнит умирает, юниты Murima восстанавливают по 2 мораль за каждого мертвого юнита противника.
    /// </summary>
    public class AbilityWeLose : AbilityInstant
    {
        /// <summary>
        /// Grants 2 morale for each of this user's own dead units, as counted by the map.
        /// </summary>
        protected override void InstantDo()
        {
            GameState.Instance.ViewUpdater.AddAnimation(
                AnimationType.HailMany,
                GameState.Instance.DynamycMap.GetAllyUnit(Data.UnitUniqId).Select(x => x.UniqId).ToList());

            // Zero dead units gives zero morale; three dead units give 6.
            var count = GameState.Instance.DynamycMap.GetMyDeadUnitsForUser(Data.UserId).Count * 2;

            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // Morale is applied through this unit even though this ability fires on its death.
            AddMoral(unit, count);
        }
    }
}
