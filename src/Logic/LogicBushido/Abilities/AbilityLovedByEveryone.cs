/*
 * One-time ability that takes away half of the opposing user's current morale. Integer division
 * rounds toward zero, so 7 morale loses 3. It stops early if its unit or the other user id is
 * missing.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityLovedByEveryone : AbilityOnce
    {
        #region Overrides of AbilityOnce

        protected override void OnceDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);

            if (unit == null)
                return;

            var anotherUserId = GameState.Instance.CurrentRoom.GetAnotherUserId(unit.OwnerId);

            if (string.IsNullOrEmpty(anotherUserId))
                return;

            GameState.Instance.CurrentRoom.AddMoral(
                    -(GameState.Instance.CurrentRoom.GetUserMoral(anotherUserId) / 2), anotherUserId);
        }

        #endregion
    }
}
