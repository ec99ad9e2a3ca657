using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Добавить мораль. (Token: Give Moral)
    ///     Выберите ваш юнит и добавьте +5 морали каждому вашему юниту.
    /// </summary>
    public class AbilityTokenGiveMoral : AbilityInstant
    {
        protected override void InstantDo()
        {
            // Morale is granted through the casting unit, not through a selected target.
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            AddMoral(unit, 5);
        }
    }
}
