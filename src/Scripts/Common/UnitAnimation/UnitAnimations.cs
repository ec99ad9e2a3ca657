/*
 * Turns game events into steps of an animation queue, each one an IAnimation class. The caller
 * runs Play once, with the AnimationViewController that resolves unit ids to views, and then polls
 * IsComplete until it returns true before moving on. Window steps load a window through
 * WindowManager and count as done once that window is no longer active. Unit steps start
 * animations on UnitView objects and wait until every involved view reports its animations
 * complete. Room steps only send a request and report done at once. Most classes set their views
 * or timers in Play, so IsComplete has to be called after Play.
 */
using System.Collections.Generic;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Map;
using Assets.Logic.LogicBushido.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Common.UnitAnimation
{
    public class ShowDailyQuestAnimation : IAnimation
    {
        #region Interface impl
        public ShowDailyQuestAnimation()
        {

        }

        /// <summary>
        /// The window has to be loaded through WindowManager before its controller's Instance is
        /// used. The step then stays pending for as long as the player keeps the window open.
        /// </summary>
        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.DailyQuest);
            DailyQuestWindowController.Instance.Show();
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.DailyQuest);
        }  
        #endregion
    }

    public class ShowDailyQuestCompleteAnimation : IAnimation
    {
        #region Fields
        private string questId;

        #endregion

        #region Ctor

        /// <summary>
        /// The quest id is stored here and passed to the completion window only when Play runs.
        /// </summary>
        public ShowDailyQuestCompleteAnimation(string questId)
        {
            this.questId = questId;
        }
        #endregion

        #region Interface impl

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.DailyQuestComplete);
            DailyQuestCompleteWindowController.Instance.Show(questId);
        }

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.DailyQuestComplete);
        }

        #endregion
    }

    public class ShowDialogOnAnimatorAnimation : IAnimation
    {
        private string text;
        private float duration;

        private string _unit;

        /// <summary>
        /// This is set only in Play, and IsComplete dereferences it, so IsComplete must not run
        /// before Play.
        /// </summary>
        private CustomAnimationDialogHelper unit;

        #region Interface impl
        public ShowDialogOnAnimatorAnimation(string unitId, string text, float duration)
        {
            _unit = unitId;
            this.text = text;
            this.duration = duration;
        }

        public void Play(AnimationViewController controller)
        {
            // The object looked up by id must carry a CustomAnimationDialogHelper component,
            // otherwise GetComponent returns null and the next call fails.
            unit = controller.GetCustomAnimatorGameObject(_unit).GetComponent<CustomAnimationDialogHelper>();
            unit.DoShowDialog(text, duration);
        }

        public bool IsComplete()
        {
            return !unit.IsDialogShow();
        }  
        #endregion
    }

    public class ShowFinishBattleWindowAnimation : IAnimation
    {
        #region Fields
        private EndBattleData _endBattleData;
        private List<string> _upUnits;
        #endregion

        #region Ctor

        public ShowFinishBattleWindowAnimation(EndBattleData endBattleData, List<string> upUnits)
        {
            _endBattleData = endBattleData;
            _upUnits = upUnits;
        }
        #endregion

        #region Interface impl

        public bool IsComplete()
        {
            return !WindowManager.Instance.WindowIsActive(WindowManager.WindowName.EndBattle);
        }

        public void Play(AnimationViewController controller)
        {
            WindowManager.Instance.Load(WindowManager.WindowName.EndBattle);
            EndBattleWindowController.Instance.InitWindow(_endBattleData, _upUnits);
            // The window's button hides the window, and that is what makes IsComplete return true
            // and lets the queue move on.
            EndBattleWindowController.Instance.SetActionOnButton(delegate
            {
                EndBattleWindowController.Instance.Hide();
            });
        }

        #endregion
    }

    public class ShowNewRound : IAnimation
    {
        #region Ctor
        public ShowNewRound()
        {

        }
        #endregion

        #region Interface impl

        /// <summary>
        /// The step counts as finished at once when there is no round controller or the game is
        /// paused, so a paused game never holds the queue here.
        /// </summary>
        public bool IsComplete()
        {
            if (NewRoundController.I == null || GameState.Instance.State == GameState.States.Pause)
            {
                return true;
            }

            return !NewRoundController.I.IsActive;
        }

        public void Play(AnimationViewController controller)
        {
            // Showing also needs StartNewRoundShow. When that flag is false nothing is shown, and
            // IsComplete still depends on the existing controller's IsActive.
            if (NewRoundController.I != null && GameState.Instance.State != GameState.States.Pause && GameState.Instance.StartNewRoundShow)
            {
                GameState.Instance.ViewUpdater.HideAvaliableMove();

                Debug.Log("Start new round show");
                NewRoundController.I.Show();
            }
        }

        #endregion
    }

    public class StartBatteringRamAnimation : IAnimation
    {
        private string _unitId;

        private UnitView _unit;
        private HelperTimer _timer;

        #region Ctor
        public StartBatteringRamAnimation(string unit)
        {
            _unitId = unit;
        }
        #endregion

        #region Interface impl

        public void Play(AnimationViewController controller)
        {
            _unit = controller.GetUnitAnimator(_unitId);
            // Completion depends only on this HelperTimer, created with 1, and not on the unit's
            // ram animation. IsComplete needs Play to have created the timer first.
            _timer = new HelperTimer(1);

            _unit.DoStartRam();
        }

        public bool IsComplete()
        {
            return _timer.IsFinished();
        }

        #endregion
    }

    public class StartNewRoundAnimation : IAnimation
    {
        #region Ctor
        public StartNewRoundAnimation()
        {


        }
        #endregion

        #region Interface impl

        public void Play(AnimationViewController controller)
        {
            // This only sends the start-new-round request to the room. IsComplete returns true
            // straight away, so the queue does not wait for a reply.
            GameState.Instance.CurrentRoom.SendStartNewRound();
        }

        public bool IsComplete()
        {
            return true;
        }

        #endregion
    }

    public class SuccessKickAbilityAnimation: IAnimation
    {
        #region Fields
        private Pair<string, string> _units;
        private AttackType _type;

        private UnitView _attackerUnit;
        private UnitView _defenderUnit;

        private Hex _hex;


        #endregion

        #region  Ctor

        /// <summary>
        /// The hex is optional: null leaves _hex unset and the attacker kicks without moving. Any
        /// other value is cast to Hex, and an object that is not a Hex throws InvalidCastException
        /// here.
        /// </summary>
        public SuccessKickAbilityAnimation(Pair<string, string> units, AttackType type, object hex)
        {
            _units = units;
            _type = type;

            if (hex != null)
            {
                _hex = (Hex)hex;
            }
        }
        #endregion

        #region Interface impl

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);

            if (_hex != null)
            {
                // The move target is given to the attacker before DoAbilityKick is called, so it
                // is already set when the kick starts.
                _attackerUnit.SetHexToMove(_hex);
            }
            _attackerUnit.DoAbilityKick(_defenderUnit.CurrentHex, _type);
            _defenderUnit.DoDamage(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            // This waits for both views, so the step ends when the slower of the kick and the
            // damage animation finishes.
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }

        #endregion
    }

    public class SuccessKickAnimation : IAnimation
    {
        #region Fields
        private Pair<string, string> _units;

        private UnitView _attackerUnit;
        private UnitView _defenderUnit;
        #endregion

        #region  Ctor
        public SuccessKickAnimation(Pair<string, string> units)
        {
            _units = units;
        }
        #endregion
        #region Interface impl
        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);

            // Both animations start in the same call, and each unit is aimed at the other's
            // current hex, so the attack and the hit play together.
            _attackerUnit.DoAttack(_defenderUnit.CurrentHex);
            _defenderUnit.DoDamage(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }
        #endregion
    }

    public class TakeDamageAnimation : IAnimation
    {
        #region Fields
        private Pair<string, string> _units;

        private UnitView _attackerUnit;
        private UnitView _defenderUnit;
        #endregion



        #region  Ctor
        public TakeDamageAnimation(Pair<string, string> units)
        {
            _units = units;
        }
        #endregion
        #region Interface impl

        public void Play(AnimationViewController controller)
        {
            _attackerUnit = controller.GetUnitAnimator(_units.Item1);
            _defenderUnit = controller.GetUnitAnimator(_units.Item2);

            // Unlike SuccessKickAnimation, the attacker only calls DoChangeDirection toward the
            // defender. The defender's damage animation is the same.
            _attackerUnit.DoChangeDirection(_defenderUnit.CurrentHex);
            _defenderUnit.DoDamage(_attackerUnit.CurrentHex);
        }

        public bool IsComplete()
        {
            return _attackerUnit.IsAllAnimationComplete() && _defenderUnit.IsAllAnimationComplete();
        }

        #endregion
    }

    public class UnPauseGameAnimation : IAnimation
    {
        #region Ctor
        public UnPauseGameAnimation()
        {

        }

        #endregion

        #region Interface impl

        public void Play(AnimationViewController controller)
        {
            // This asks the room to resume the game. IsComplete returns true at once, so the queue
            // moves on without waiting for the room.
            GameState.Instance.CurrentRoom.UnPauseGame();
        }

        public bool IsComplete()
        {
            return true;
        }

        #endregion
    }

    public class UnitShowDialogAnimation : IAnimation
    {
        private string text;
        private float duration;

        private string _unit;

        private UnitView unit;

        #region Interface impl
        public UnitShowDialogAnimation(string unitId, string text, float duration)
        {
            _unit = unitId;
            this.text = text;
            this.duration = duration;
        }

        public void Play(AnimationViewController controller)
        {
            // A dead or unknown unit is skipped: Play returns early, unit stays null, and
            // IsComplete reports done at once, so the queue is not blocked.
            Unit unitData = GameState.Instance.DynamycMap.GetUnitByUniqId(_unit);

            if (unitData == null || !unitData.IsLive)
            {
                return;
            }

            unit = controller.GetUnitAnimator(_unit);

            // Live unit data does not guarantee that a view exists, so a missing view is handled
            // the same way as a dead unit.
            if (unit == null)
            {
                return;
            }

            unit.DoShowDialog(text, duration);
        }

        public bool IsComplete()
        {
            if (unit == null)
            {
                return true;
            }
            return !unit.IsDialogShow();
        }  
        #endregion
    }
}
