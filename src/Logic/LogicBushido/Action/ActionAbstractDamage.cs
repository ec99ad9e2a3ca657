/*
 * Base for attack actions that deal damage. Do deserializes the kick parameters, records both
 * units' states, checks the pair and then calls the subclass's AbstractDamageDo; if the check
 * fails, it reports the failure instead. Subclasses roll through GetAndSaveAttackUnitDice and
 * GetAndSaveDefenderUnitDice and update moral with RecalculateMoral. They finish with
 * EndAttackAction or EndAttackSingleUnit, which make each unit idle or kill it and restore the
 * recorded states. Visible effects are queued on the view updater as animations, in the order the
 * logic runs.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Logic.LogicBushido.Views;

namespace Assets.Logic.LogicBushido.Action
{
    /// <summary>
    /// Class ActionAbstractDamage wrap kick action with ignore action and etc
    /// </summary>
    public abstract class ActionAbstractDamage : BushidoAction
    {
        /// <summary>
        /// Deserialized action data. FillParams sets it before any other step of Do reads it.
        /// </summary>
        protected ActionKickUnit.KickActionParams par;

        /// <summary>
        /// Captured in FillParams before the attack changes anything. DropStates writes these back
        /// near the end of EndAttackAction.
        /// </summary>
        protected UnitState _attackUnitStateBefore;
        protected UnitState _defUnitStateBefore;

        protected Unit _attackUnit;
        protected Unit _defUnit;

        protected int _param1;

        protected AttackType _attackType;

        public ActionAbstractDamage(ActionType type, object data) : base(type, data)
        {
        }

        /// <summary>
        ///     actionDo - validation for add actions
        ///     abstractDamageDo
        /// </summary>
        public sealed override void Do()
        {
            // Must run first, because the validation and AbstractDamageDo both read the units it
            // looks up.
            FillParams();
            if (Validation.OnKickUnitValidation(_attackUnit, _defUnit))
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.HideAvaliableMove);
                AbstractDamageDo();
                return;
            }
            // When validation fails, the action reports with ASParams and ends without queuing any
            // animation.
            GameState.Instance.ValidatorReporter.ReportValidation(ReportType.CanAttackUnValidate, ASParams);
        }

        protected virtual void FillParams()
        {
            par = Utils.DeSerialize<ActionKickUnit.KickActionParams>(_data);

            _attackUnit = map.GetUnitByUniqId(par.attackerUnitUniqId);
            _defUnit = map.GetUnitByUniqId(par.defenderUnitUniqId);

            _attackUnitStateBefore = _attackUnit.GetState();
            _defUnitStateBefore = _defUnit.GetState();

            _param1 = par.param1;
            _attackType = par.attackType;
        }

        protected abstract void AbstractDamageDo();

        protected virtual void EndAttackAction(Unit attackerUnit, Unit defenderUnit)
        {
            // Abilities are recalculated before Toughness is read, so the survival checks below
            // see the updated stats.
            GameState.Instance.DynamycMap.CalculateAllUnitAbilityes();
            ShowFlyText();

            // An attacker that survives returns to idle and has its Agility set to 0. An attacker
            // with 0 or less Toughness dies instead.
            if (attackerUnit.GetGameStat("Toughness") > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.IdleUnit, attackerUnit.UniqId);
                DropAgility(attackerUnit);
            }
            else
            {
                UnitDie(attackerUnit);
            }

            if (defenderUnit.GetGameStat("Toughness") > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.IdleUnit, defenderUnit.UniqId);
            }
            else
            {
                UnitDie(defenderUnit);
            }
            // Restores the states recorded before the attack, after the idle or death handling
            // above.
            DropStates();

            GameState.Instance.ViewUpdater.AddAnimationSecond(AnimationType.ShowAvailableMoveAnimation);
            defenderUnit.DoReload = false;

            // Queues the end-of-round animation in three cases: the selected unit is the attacker
            // and has 0 Agility, the attacker's Toughness is exactly 0, or the selected unit is
            // the defender and its Toughness is below 1.
            if ((attackerUnit.UniqId.Equals(GameState.Instance.CurrentRoom.SelectedUnit) &&
                 attackerUnit.GetGameStat("Agility") == 0) ||
                attackerUnit.GetGameStat("Toughness") == 0 ||
                (defenderUnit.GetGameStat("Toughness") < 1 && defenderUnit.UniqId.Equals(GameState.Instance.CurrentRoom.SelectedUnit)))
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndRoundNo, attackerUnit.UniqId);
            }
        }

        /// <summary>
        /// End handling for extra targets. It only makes the unit idle or kills it, with no state
        /// restore and no Agility drop; a dead selected unit also queues the end of the round.
        /// </summary>
        protected virtual void EndAttackSingleUnit(Unit unit)
        {
            if (unit.GetGameStat("Toughness") > 0)
            {
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.IdleUnit, unit.UniqId);
                unit.SetState(UnitState.Idle);
            }
            else
            {
                UnitDie(unit);
                if (unit.UniqId.Equals(GameState.Instance.CurrentRoom.SelectedUnit))
                {
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.EndRoundNo, unit.UniqId);
                }
            }
        }

        protected virtual void DropStates()
        {
            _attackUnit.SetState(_attackUnitStateBefore);
            _defUnit.SetState(_defUnitStateBefore);
        }

        protected virtual void DropAgility(Unit attackerUnit)
        {
            GameState.Instance.Logger.Log(string.Concat("Drop agility - ", attackerUnit.UniqId));
            attackerUnit.SetGameStat("Agility", 0);
        }

        /// <summary>
        /// Only a positive result from CalcNewMoral is shown as fly text and added to the room.
        /// Zero or negative results change nothing here.
        /// </summary>
        protected virtual void RecalculateMoral(Dice dice, Unit unit)
        {
            int moral = unit.CalcNewMoral(dice.Moral);
            if(moral > 0)
            {
                FlyTextParam.Add(new FlyTextParams(moral, map.GetUnitHex(unit.UniqId), ImageTypeE.Moral));
                GameState.Instance.CurrentRoom.AddMoral(moral, unit);
            }
        }

        /// <summary>
        /// Rolls the attacker's dice and queues the dice animation. blockCount is copied onto the
        /// dice and the animation, and save stores the final roll on the unit.
        /// </summary>
        protected Dice GetAndSaveAttackUnitDice(Unit unit, Unit defUnit, bool save = true, int blockCount = 0)
        {
            GameState.Instance.ViewUpdater.AddAnimation(AnimationType.PlaySound, "kubiks");
            Dice unitDice = GetAttackUnitDice(unit);
            unitDice.BlockCount = blockCount;
            
            // The onlymoral effect replaces the counted points with the moral result.
            if(unit.HaveEffectWithName("onlymoral")) {
                unitDice.ActivePoints = unitDice.Moral;
            }

            // A pending rethrow is used up here. A second roll is made, both rolls are animated,
            // and the lower one is marked UnCounted and discarded.
            if(unit.ReThrow)
            {
                unit.ReThrow = false;

                Dice unitDiceReroll = GetAttackUnitDice(unit);
                if(unit.HaveEffectWithName("onlymoral"))
                {
                    unitDiceReroll.ActivePoints = unitDiceReroll.Moral;
                }

                Dice better = GetBetterDice(unitDice, unitDiceReroll);
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.DiceDrop, new Pair<string, string>(unit.UniqId, defUnit.UniqId), better, blockCount);

                Dice worse = better == unitDice ? unitDiceReroll : unitDice;
                worse.UnCounted = true;
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.DiceDrop, new Pair<string, string>(unit.UniqId, defUnit.UniqId), worse, blockCount);
                unitDice = better;
            } 
            else
            {
                // Without a rethrow, an empty result queues no dice animation.
                if(unitDice.Result.Count != 0)
                    GameState.Instance.ViewUpdater.AddAnimation(AnimationType.DiceDrop, new Pair<string, string>(unit.UniqId, defUnit.UniqId), unitDice, blockCount);
            }

            // Each stored rethrow rerolls one die through ReDropOne, and the counter is then reset
            // so it is used only once.
            if (unit.ReThrowCount != 0)
            {
                for (int i = 0; i < unit.ReThrowCount; i++)
                {
                    unitDice.ReDropOne(unit.OwnerId);
                }
                unit.ReThrowCount = 0;
            }

            if (save)
            {
                unit.SaveAttackDice(unitDice);
            }

            return unitDice;
        }

        /// <summary>
        /// The roll with more ActivePoints wins. On a tie the higher Moral wins, and a full tie
        /// returns the reroll. Example: 3 points with 1 moral against 3 points with 2 moral picks
        /// the second roll.
        /// </summary>
        private Dice GetBetterDice(Dice unitDice, Dice unitDiceReroll)
        {
            if (unitDice.ActivePoints == unitDiceReroll.ActivePoints)
                return (unitDice.Moral > unitDiceReroll.Moral) ? unitDice : unitDiceReroll;
            return (unitDice.ActivePoints > unitDiceReroll.ActivePoints) ? unitDice : unitDiceReroll;
        }

        /// <summary>
        /// Subclasses override this and GetDefenderUnitDice to change the dice that are rolled.
        /// </summary>
        protected virtual Dice GetAttackUnitDice(Unit unit) {
            return unit.GetUnitDice();
        }

        /// <summary>
        /// The defender's roll uses the same onlymoral rule and animation as the attacker's, but
        /// has no rethrow, no ReThrowCount and no block count.
        /// </summary>
        protected Dice GetAndSaveDefenderUnitDice(Unit unit, Unit attackUnit, bool save = true)
        {
            Dice unitDice = GetDefenderUnitDice(unit);

            if(unit.HaveEffectWithName("onlymoral")) {
                unitDice.ActivePoints = unitDice.Moral;
            }

            if (unitDice.Result.Count != 0)
                GameState.Instance.ViewUpdater.AddAnimation(AnimationType.DiceDrop, new Pair<string, string>(unit.UniqId, attackUnit.UniqId), unitDice);
            
            if (save)
            {
                unit.SaveDefenceDice(unitDice);
            }

            return unitDice;
        }

        protected virtual Dice GetDefenderUnitDice(Unit unit)
        {
            return unit.GetUnitDice();
        }
    }
}
