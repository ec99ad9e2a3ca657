/*
 * Once per turn, calls `AddMoral` with 2 for its own unit. It is never removed.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityReckless : AbilityOnceOnTurn {
        public AbilityReckless() {}

        public override bool IsNeedToDelete() {
            return false;
        }

        protected override void OnceOnTurnDo() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            AddMoral(unitByUniqId, 2);
        }
    }
}
