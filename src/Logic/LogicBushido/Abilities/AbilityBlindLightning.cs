/*
 * Active ability that debuffs its own owner and attacks. Each Do plays a hail animation, adds the
 * "sdp1" effect to the owner under this Id, shows the buff view, and runs the BlindLightning
 * action against the target. It expires once the turn advances.
 */
using Assets.Logic.LogicBushido.Action;
using static Assets.Logic.LogicBushido.Action.ActionKickUnit;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityBlindLightning : Ability
    {
        public AbilityBlindLightning() : base()
        {
            
        }

        public override void Do()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.Hail, unit.UniqId);
            unit.AddEffect(Id, "sdp1");
            ApplyViewForAbility();
            
            GameController.ExecuteAction(ActionType.BlindLightning, new KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId,
            });
        }

        public override bool IsNeedToDelete()
        {
            // Turn-limited like the other buffs: applied on turn 2, it is deleted when TurnNo
            // reaches 3.
            return _currentStep < GameState.Instance.CurrentRoom.TurnNo;
        }
    }
}
