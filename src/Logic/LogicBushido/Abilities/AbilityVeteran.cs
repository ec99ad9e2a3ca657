using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Ветеран.
    ///     В игре, юниты Murima, которые начинают и заканчивают движение стоимостью 1 мораль или больше,
    ///     понижают соответствующую стоимость морали на один пункт.
    /// </summary>
    public class AbilityVeteran : Ability
    {
        /// <summary>
        /// Permanent ability, never removed.
        /// </summary>
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // No view update is made here, unlike the other permanent abilities.
            unit.AddEffect(Id, "moralcostbuff1");
        }
    }
}
