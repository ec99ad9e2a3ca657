/*
 * Buff that adds the "avoiddamage" effect to the covered unit and then calls
 * CheckConditionComplete. It lasts only while its covering unit stays alive and adjacent.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Map;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityCoverBuff : Ability
    {
        public AbilityCoverBuff()
            : base()
        {
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.AddEffect(Id, "avoiddamage");
            CheckConditionComplete();
        }

        public override bool IsNeedToDelete()
        {
            // Removal happens when the turn passes _currentStep, when the covering unit
            // (TargetUnitUniqId) dies, or when the two units' hexes are no longer at distance 1.
            return (GameState.Instance.CurrentRoom.TurnNo > _currentStep || !GameState.Instance.DynamycMap.GetUnitByUniqId(Data.TargetUnitUniqId).IsLive || MapData.GetDistanceBetweenHex(GameState.Instance.DynamycMap.GetUnitHex(Data.TargetUnitUniqId), GameState.Instance.DynamycMap.GetUnitHex(Data.UnitUniqId)) != 1);
        }
    }
}
