/*
 * Records game actions as a replayable test script and checks game state against expected
 * snapshots. SendAction runs each action through GameController and appends it to Results. For
 * every type except UnitTestSetRandom it also stores a snapshot of both sides in nowResults, under
 * the step's generated Id. ReplayAction, AssertAllResults and FillNowResults re-execute recorded
 * steps in list order. The two assert paths compare a fresh snapshot with the step's
 * ShouldBeResult when it is set, and append each mismatch message to the shared _testResult, which
 * only AssertAllResults resets.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UnitTestActionSender : IActionSender
    {
        /// <summary>
        /// Snapshots of the recorded run keyed by step Id; UnitTestSetRandom steps have no entry
        /// here.
        /// </summary>
        public Dictionary<string, TestStepResult> nowResults = new Dictionary<string, TestStepResult>();
        /// <summary>
        /// Every sent action in send order, UnitTestSetRandom ones included, so a replay repeats
        /// the same sequence of executions.
        /// </summary>
        public List<UnitTestSaveActionScruct> Results = new List<UnitTestSaveActionScruct>();
        /// <summary>
        /// Accumulates mismatch messages from AssertTest; ReplayAction adds to whatever is already
        /// here without resetting it.
        /// </summary>
        private AssertTestStruct _testResult = new AssertTestStruct();

        public void SendAction(ActionType type, object data, string ownerId = null)
        {
            // Strings pass through unchanged and any other payload is serialized with ToJson, so
            // the stored Data is the exact string that was executed and can be replayed verbatim.
            string sData;
            if (data is string)
                sData = (string)data;
            else
                sData = data.ToJson();

            // The action runs before the snapshot below, so the stored result reflects the state
            // after this step.
            GameController.ExecuteAction(type, sData, null);

            var act = new UnitTestSaveActionScruct();
            act.ActionType = type;
            act.Data = sData;
            // A fresh Guid keys this step in nowResults, so the Add below does not meet a
            // duplicate key.
            act.Id = Guid.NewGuid().ToString();
            // With no expectation set, the assert paths still execute this step but skip comparing
            // it.
            act.ShouldBeResult = null;

            // UnitTestSetRandom steps are executed and recorded but never snapshotted, here or on
            // replay.
            if (type != ActionType.UnitTestSetRandom)
            {
                TestStepResult nowResult = SaveTestStepResult();                
                nowResults.Add(act.Id, nowResult);
            }

            Results.Add(act);
        }

        public void ClearQueue()
        {
            
        }

        public void ReportBattle(object data)
        {
           
        }
        public void ReplayAction(UnitTestSaveActionScruct unitTest)
        {
            GameController.ExecuteAction(unitTest.ActionType, unitTest.Data.ToString(), null);
            if(unitTest.ActionType!= ActionType.UnitTestSetRandom)
            {
                TestStepResult nowResult = SaveTestStepResult();
                if (unitTest.ShouldBeResult != null)
                {
                    AssertTest(unitTest.ShouldBeResult, nowResult);
                }
            }                     
        }
        public AssertTestStruct AssertAllResults()
        {
            // Reset so the returned struct holds only the mismatches from this full pass.
            _testResult = new AssertTestStruct();
            foreach (var unitTest in Results)
            {
                // Every step runs, UnitTestSetRandom ones included, so later steps execute after
                // the same sequence as when they were recorded.
                GameController.ExecuteAction(unitTest.ActionType, unitTest.Data.ToString(), null);
                if (unitTest.ActionType != ActionType.UnitTestSetRandom)
                {
                    TestStepResult nowResult = SaveTestStepResult();                    
                    if (unitTest.ShouldBeResult != null)
                    {
                        AssertTest(unitTest.ShouldBeResult, nowResult);
                    }
                }
            }

            return _testResult;
        }
        public void FillNowResults()
        {
            // A new dictionary is needed because re-adding the same Ids to the old one would make
            // Add throw.
            nowResults = new Dictionary<string, TestStepResult>();
            foreach (var unitTest in Results)
            {
                GameController.ExecuteAction(unitTest.ActionType, unitTest.Data.ToString(), null);
                if (unitTest.ActionType != ActionType.UnitTestSetRandom)
                {
                    TestStepResult nowResult = SaveTestStepResult();
                    nowResults.Add(unitTest.Id, nowResult);
                }
            }            
        }
        /// <summary>
        /// Players are taken from the current snapshot and matched to the expected ones by UserId;
        /// an expected player missing from the current snapshot is not visited.
        /// </summary>
        private void AssertTest(TestStepResult sbResult, TestStepResult result)
        {
            foreach (var CurrentPlayer in result.PlayerResults)
            {
                var souldBePlayer = sbResult.PlayerResults.FirstOrDefault(x=>x.UserId.Equals(CurrentPlayer.UserId));
                AssertPlayer(souldBePlayer, CurrentPlayer);
            }
        }
        private void AssertPlayer(TestPlayerResult souldBePlayer, TestPlayerResult CurrentPlayer)
        {
            // Counts are compared once per occurrence in the expected hand, so a duplicate card
            // reports once per copy: expected [A, A] against current [A] compares 1 with 2 twice
            // and adds two messages. Cards present only in the current hand are not caught by this
            // loop.
            foreach (var hand in souldBePlayer.Hand)
            {
                if (CurrentPlayer.Hand.FindAll(x => x.Equals(hand)).Count !=
                    souldBePlayer.Hand.FindAll(x => x.Equals(hand)).Count)
                {
                    _testResult.AddString($"Hand does not assert");
                }
            }

            // HandNot lists cards that must be absent from the current hand.
            foreach (var hand in souldBePlayer.HandNot)
            {
                if (CurrentPlayer.Hand.Any(x => x.Equals(hand)))
                {
                    _testResult.AddString($"Hand does not assert");
                }
            }

            // An expected morale of -1 means the value is not checked.
            if (souldBePlayer.MoralCount != -1 && souldBePlayer.MoralCount != CurrentPlayer.MoralCount)
            {
                _testResult.AddString($"Moral does not assert");
            }

            // Units are taken from the current snapshot, so an expected unit with no current
            // counterpart is not reported.
            foreach (var currentUnit in CurrentPlayer.UnitsResults)
            {
                var souldBeUnit = souldBePlayer.UnitsResults.FirstOrDefault(x => x.uniqId.Equals(currentUnit.uniqId));
                if (souldBeUnit == null)
                {
                    // The result panel makes no expected entry for a unit with no hex (a dead one),
                    // so only a unit on the map with no entry is a mismatch.
                    if (currentUnit.UnitHex != null)
                        _testResult.AddString($"Unit does not assert");
                    continue;
                }
                AssertUnit(souldBeUnit, currentUnit);
            }
        }
        private void AssertUnit(TestUnitResult sbUnit, TestUnitResult currentUnit)
        {
            // Uses the same per-occurrence count check as the hand, so duplicates in the
            // expectation repeat the message.
            foreach (var hand in sbUnit.ApplyedAbilities)
            {
                if (currentUnit.ApplyedAbilities.FindAll(x => x.Equals(hand)).Count !=
                    sbUnit.ApplyedAbilities.FindAll(x => x.Equals(hand)).Count)
                {
                    _testResult.AddString($"ApplyedAbilities does not assert");
                }
            }
            foreach (var hand in sbUnit.ApplyedAbilitiesNot)
            {
                if (currentUnit.ApplyedAbilities.Any(x => x.Equals(hand)))
                {
                    _testResult.AddString($"ApplyedAbilitiesNot does not assert");
                }
            }
            foreach (var hand in sbUnit.ApplyedEffects)
            {
                if (currentUnit.ApplyedEffects.FindAll(x => x.Equals(hand)).Count !=
                    sbUnit.ApplyedEffects.FindAll(x => x.Equals(hand)).Count)
                {
                    _testResult.AddString($"ApplyedEffects does not assert");
                }
            }
            foreach (var hand in sbUnit.ApplyedEffectsNot)
            {
                if (currentUnit.ApplyedEffects.Any(x => x.Equals(hand)))
                {
                    _testResult.AddString($"ApplyedEffectsNot does not assert");
                }
            }
            // Only the expected stat keys are checked, and each one must exist in the current
            // stats because it is read with the indexer.
            foreach (var stat in sbUnit.InGameStats)
            {
                if (currentUnit.InGameStats[stat.Key] != stat.Value)
                {
                    _testResult.AddString($"Stat - " + stat.Key + " does not assert");
                }
            }
            // An expected hex with X of -100 marks the position as unchecked; -1 plays the same
            // role for both dice counts below.
            if (sbUnit.UnitHex.X != -100 && sbUnit.UnitHex != currentUnit.UnitHex)
            {
                _testResult.AddString($"UnitHex does not assert");
            }
            if (sbUnit.AttackDiceCount != -1 && sbUnit.AttackDiceCount != currentUnit.AttackDiceCount)
            {
                _testResult.AddString($"AttackDiceCount does not assert");
            }
            if (sbUnit.DefendDiceCount != -1 && sbUnit.DefendDiceCount != currentUnit.DefendDiceCount)
            {
                _testResult.AddString($"DefendDiceCount does not assert");
            }
        }
        private TestStepResult SaveTestStepResult()
        {
            // Builds the snapshot for the fixed sides Left and Right, recording hands as card
            // StaticIds.
            var res = new TestStepResult();
            var TestPlayerResult = new TestPlayerResult();
            TestPlayerResult.UserId = "Left";
            foreach (var card in GameState.Instance.CurrentRoom.GetUserHand("Left"))
                TestPlayerResult.Hand.Add(card.StaticId);
            TestPlayerResult.MoralCount = GameState.Instance.CurrentRoom.GetUserMoral("Left");
            foreach (var unit in GameState.Instance.DynamycMap.GetAllAllyUnit("Left"))
            {
                // Dead Left units are left out; the Right loop below has no such filter, so its
                // dead units are captured too.
                if (!unit.IsLive)
                    continue;
                var unitRes = new TestUnitResult();
                foreach (var abilities in unit.GetApplyedAbility())
                    unitRes.ApplyedAbilities.Add(abilities.AbilityType);
                // Copied into a new dictionary so later stat changes on the unit do not alter this
                // snapshot.
                unitRes.InGameStats = new Dictionary<string, int>(unit.InGameStats);
                unitRes.ApplyedEffects = unit.GetAllEffectValues();
                unitRes.UnitHex = GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId);
                // A unit with no dice result counts as having zero dice.
                unitRes.AttackDiceCount = unit.GetAttackDice() == null ? 0 : unit.GetAttackDice().Result.Count;
                unitRes.DefendDiceCount = unit.GetDefenceDice() == null ? 0 : unit.GetDefenceDice().Result.Count;
                unitRes.uniqId = unit.UniqId;
                TestPlayerResult.UnitsResults.Add(unitRes);
            }
            res.PlayerResults.Add(TestPlayerResult);

            var TestPlayerRightResult = new TestPlayerResult();
            TestPlayerRightResult.UserId = "Right";
            foreach (var card in GameState.Instance.CurrentRoom.GetUserHand("Right"))
                TestPlayerRightResult.Hand.Add(card.StaticId);
            TestPlayerRightResult.MoralCount = GameState.Instance.CurrentRoom.GetUserMoral("Right");
            foreach (var unit in GameState.Instance.DynamycMap.GetAllAllyUnit("Right"))
            {
                var unitRes = new TestUnitResult();
                foreach (var abilities in unit.GetApplyedAbility())
                    unitRes.ApplyedAbilities.Add(abilities.AbilityType);
                unitRes.InGameStats = new Dictionary<string, int>(unit.InGameStats);
                unitRes.ApplyedEffects = unit.GetAllEffectValues();
                unitRes.UnitHex = GameState.Instance.DynamycMap.GetUnitHex(unit.UniqId);
                unitRes.AttackDiceCount = unit.GetAttackDice() == null ? 0 : unit.GetAttackDice().Result.Count;
                unitRes.DefendDiceCount = unit.GetDefenceDice() == null ? 0 : unit.GetDefenceDice().Result.Count;
                unitRes.uniqId = unit.UniqId;
                TestPlayerRightResult.UnitsResults.Add(unitRes);
            }
            res.PlayerResults.Add(TestPlayerRightResult);
            return res;
        }
    }
}
