/*
 * Places a trap by adding a BeastTrapHolder to the current room at Data.TargetCell. The trap is
 * placed only when that cell is fully passable.
 */
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBeastTrap : AbilityInstant
    {
        public AbilityBeastTrap() : base()
        {

        }

        protected override void InstantDo()
        {
            if (!GameState.Instance.DynamycMap.IsFullPassability(Data.TargetCell))
            {
                return;
            }
            // The holder gets the owner, the cell and the user id, because it uses the user id to
            // decide which units count as enemies.
            AbilityData abilityData = new AbilityData();
            abilityData.UnitUniqId = Data.UnitUniqId;
            abilityData.TargetCell = Data.TargetCell;
            abilityData.UserId = Data.UserId;
            var ability = AbilityFactory.GetAbility(AbilityType.BeastTrapHolder, abilityData);
            ability.Apply();

            // The holder is attached to the room, not to a unit, so it stays on the cell
            // independently of the owner.
            GameState.Instance.CurrentRoom.ApplyAbility(ability);
        }
    }
}
