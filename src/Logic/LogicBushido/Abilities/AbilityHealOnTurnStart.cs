/*
 * Once per turn, raises the owner's Toughness game stat up to the room's stored Toughness for that
 * unit.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityHealOnTurnStart : AbilityOnceOnTurn
    {
        public AbilityHealOnTurnStart()
        {
        }

        public override bool IsNeedToDelete()
        {
            return false;
        }

        protected override void OnceOnTurnDo()
        {
            GameState.Instance.Logger.Log("Ability heal");
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            int toughness = unit.GetGameStat("Toughness");
            int toughnessFromExtra = GameState.Instance.CurrentRoom.GetStatForUnit(unit.UniqId, "Toughness");
            // The gap is the room value minus the unit value, e.g. 5 − 3 gives +2 and the unit
            // ends at 5. A gap of zero or less, or a dead unit, changes nothing.
            int toughnessFromOutside = toughnessFromExtra - toughness;
            if (unit.IsLive && toughnessFromOutside > 0)
            {
                unit.ChangeGameStat("Toughness", toughnessFromOutside);
            }
        }
    }
}
