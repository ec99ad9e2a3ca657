/*
 * Applies a fixed amount of damage to one unit, with no dice and no attacker involved. It leaves
 * the unit idle if it keeps any Toughness and kills it otherwise.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;
using Object = System.Object;

namespace Assets.Logic.LogicBushido.Action
{
    public class ActionJustDamage : BushidoAction
    {
        private string unitId;
        private int damage;

        /// <summary>
        /// Reuses the kick parameter layout. defenderUnitUniqId names the target and param1 carries
        /// the damage amount.
        /// </summary>
        public ActionJustDamage(ActionType type, Object data) : base(type, data)
        {
            var paramsA = Assets.Logic.LogicBushido.Tools.Utils.DeSerialize<ActionKickUnit.KickActionParams>(data);
            unitId = paramsA.defenderUnitUniqId;
            damage = paramsA.param1;
        }

        public override void Do()
        {
            GameState.Instance.ViewUpdater.DebugLog("JustDamageDo");

            var unit = GameState.Instance.DynamycMap.GetUnitByUniqId(unitId);

            ApplyDamage(unit, damage);
			
			ShowFlyText();
			        
            // Survival is judged by Toughness after the damage. Exactly 0 counts as dead.
            if (unit.GetGameStat("Toughness") > 0){
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.IdleUnit,unit.UniqId);
              	unit.SetState(UnitState.Idle);
            }
            else{
                UnitDie(unit);
            }
            // Runs whether or not the unit died.
            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
        }
    }
}
