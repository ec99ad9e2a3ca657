/*
 * Poison tick that fires once, in the round after it started. It rolls one die for the unit and
 * deals damage if the roll has active points. If the unit survives, it attaches a fresh
 * PoisonDebuf so the tick repeats in later rounds.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Abilities {
    public class AbilityPoisonDebuf : AbilityNextRoundOnce {
        public AbilityPoisonDebuf() {}

        /// <summary>
        /// Never removed by this check. The base class's fired flag stops any later firing of this
        /// instance.
        /// </summary>
        public override bool IsNeedToDelete() {
            return false;
        }

        protected override void NextRoundDo() {
            Unit unitByUniqId = GameState.Instance.DynamycMap.GetUnitByUniqId(Data.UnitUniqId);
            // The roll is made for the poisoned unit itself, and the dice animation uses that unit
            // as both ends of the pair.
            Dice dice = new Dice(1, unitByUniqId);
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.DiceDrop, new Pair<string, string>(unitByUniqId.UniqId, unitByUniqId.UniqId), dice, 0, null);
            if (dice.ActivePoints > 0) {
                ActionKickUnit.KickActionParams kickActionParams = new ActionKickUnit.KickActionParams();
                kickActionParams.defenderUnitUniqId = unitByUniqId.UniqId;
                kickActionParams.param1 = 1;
                // The JustDamage action gets only a defender, with no attacker, and 1 as `param1`.
                GameController.ExecuteAction(ActionType.JustDamage, kickActionParams);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.AnimationJustTakeDamage, unitByUniqId.UniqId, null, null, null);
            }
            // A unit killed by this tick does not get the next poison instance.
            if (unitByUniqId.IsLive) {
                unitByUniqId.InitAndApplyAbility(AbilityType.PoisonDebuf);
            }
        }
    }
}
