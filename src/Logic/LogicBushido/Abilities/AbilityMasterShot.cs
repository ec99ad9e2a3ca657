/*
 * Shot with a buff applied first. It attaches and shows PureIntentBuff on the shooter and rechecks
 * its effects before the shot is resolved. It then fires a UnitShoot action from the acting unit
 * at the target.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Abilities
{
    public class AbilityMasterShot : AbilityInstant
    {
        protected override void InstantDo()
        {
            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            unit.InitAndApplyAbility(AbilityType.PureIntentBuff).ApplyViewForAbility();
            unit.CheckAbilityesEffects();

            var actionParam = new ActionKickUnit.KickActionParams
            {
                attackerUnitUniqId = Data.UnitUniqId,
                defenderUnitUniqId = Data.TargetUnitUniqId
            };

            GameController.ExecuteAction(ActionType.UnitShoot, actionParam);
        }
    }
}
