/*
 * Moves the owner to Data.TargetCell through a MoveByAbility action, then runs a JustDamage6
 * action with Param 1. Nothing happens when the target cell is not fully passable or the owner is
 * missing.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBlast : AbilityInstant
    {
        public AbilityBlast() : base()
        {

        }

        protected override void InstantDo()
        {
            // Checks passability before anything moves.
            if (!GameState.Instance.DynamycMap.IsFullPassability(Data.TargetCell))
            {
                return;
            }
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            if (unit != null)
            {
                GameController.ExecuteAction(ActionType.MoveByAbility, new MoveByAbilityParams
                {
                    Hex = Data.TargetCell,
                    UnitUniqId = unit.UniqId
                });

                // Runs only after the move; its parameters carry no unit id, just Param = 1.
                GameController.ExecuteAction(ActionType.JustDamage6, new IntParams()
                {
                    Param = 1,
                });
            }
        }
    }
}
