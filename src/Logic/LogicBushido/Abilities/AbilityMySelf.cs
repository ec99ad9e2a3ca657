/*
 * Permanent ability that adds the "cantabilitytarget" effect under its own id to its unit whenever
 * Do runs. It is never flagged for deletion.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMySelf : Ability
    {
        public override bool IsNeedToDelete()
        {
            return false;
        }

        public override void Do()
        {
            var goalUnit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            goalUnit.AddEffect(Id, "cantabilitytarget");
        }
    }
}
