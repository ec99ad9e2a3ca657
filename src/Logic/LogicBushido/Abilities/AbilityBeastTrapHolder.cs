/*
 * Trap held by the room: on each Do it checks its cell, and the first enemy of the placing user
 * found there is caught. Agility drops to zero, the unit takes a JustDamage hit with param1 = 1,
 * and the trap reports it can be deleted.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBeastTrapHolder : Ability
    {
        /// <summary>
        /// Once set, it stays true, so the trap springs only once.
        /// </summary>
        private bool _IsComplete = false;

        public AbilityBeastTrapHolder() : base()
        {

        }

        public override bool IsNeedToDelete()
        {
            return _IsComplete;
        }

        public override void Do()
        {
            if (GameState.Instance.DynamycMap.IsUnitOnHex(Data.TargetCell))
            {
                Unit unit = GameState.Instance.DynamycMap.GetUnitOnHex(Data.TargetCell);
                // Units that are not enemies of the placing user leave the trap armed.
                if (unit.IsUserEnemy(Data.UserId))
                {
                    _IsComplete = true;
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.ShowNotification, unit.UniqId, UnitNotificationType.Trap);

                    // Subtracts the current value, so Agility 5 changes by -5 to 0.
                    unit.ChangeGameStat("Agility", -unit.GetGameStat("Agility"));

                    GameController.ExecuteAction(ActionType.JustDamage, new KickActionParams
                    {
                        defenderUnitUniqId = unit.UniqId,
                        param1 = 1,
                    });
                }
            }
        }
    }
}
