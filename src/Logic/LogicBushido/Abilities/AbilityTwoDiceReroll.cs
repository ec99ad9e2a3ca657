/*
 * Gives the ability's own unit two more dice rerolls by adding 2 to its ReThrowCount, on top of
 * any it already has.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    /// <summary>
    ///     Две переброски костей. (2 dice reroll)
    /// </summary>
    public class AbilityTwoDiceReroll : AbilityInstant
    {
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.ReThrowCount += 2;
        }
    }
}
