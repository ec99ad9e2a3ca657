using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     В рукопашной
    ///     Любой юнит, атакующий юнит этого юнита в рукопашную, получает на один дополнительный кубик меньше,
    ///     если он не имеет способность "Парирование".
    /// </summary>
    public class AbilityUnderShieldMeleeDebuf : AbilityOneTurn
    {
        /// <summary>
        /// Adds the effect for one turn to the unit holding the debuff, which is the attacker.
        /// </summary>
        protected override void OneTurnDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "sdp1");
        }
    }
}
