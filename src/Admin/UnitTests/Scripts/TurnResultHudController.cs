/*
 * Builds an editor panel that lists, for each player and unit in a turn's actual test results, the
 * observed values next to editable expected values, and writes the user's edits back into the
 * expected-result tree of a saved unit test step. Init clears the Content container and walks
 * nowResult player by player; each player gets a header row, a moral row and a hand row, then each
 * unit that has a hex gets its own header and rows. For every actual player or unit, a matching
 * expected entry is looked up by id in result.ShouldBeResult, or created and added, and that entry
 * is captured by the button listeners of its rows. Invalid input leaves the expected data
 * unchanged and instead flashes the input text red through HighLightTextField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
    public class TurnResultHudController : MonoBehaviour
    {
        /// <summary>
        /// Row template for a single value: each copy must have children named FieldName,
        /// FieldValue, ShouldBe (an InputField) and SetButton.
        /// </summary>
        public GameObject FieldPrefab;
        /// <summary>
        /// Row template for list values: children FieldName, FieldValue, ShouldBeGrid,
        /// ShouldNotBeFrid, the InputFields ShouldBe and ShouldNotBe, and the buttons SetButton,
        /// SetNotButton and ClearAllButton are looked up by name.
        /// </summary>
        public GameObject ListPrefab;
        /// <summary>
        /// Section header template with children Field and Value, used once per player and once per
        /// shown unit.
        /// </summary>
        public GameObject HeadPrefab;
        /// <summary>
        /// Template for one list entry; its root must carry a Text component, which every list
        /// method fills.
        /// </summary>
        public GameObject TextFieldPrefab;

        /// <summary>
        /// Parent of all generated rows, in creation order; Init empties it before rebuilding so
        /// repeated calls do not stack rows.
        /// </summary>
        public GameObject Content;

        /// <summary>
        /// Rebuilds the panel from nowResult, the actual outcome, while result carries the expected
        /// outcome that the rows edit. Rows hold the same expected objects, so later button clicks
        /// change result.ShouldBeResult in place.
        /// </summary>
        public void Init(UnitTestSaveActionScruct result, TestStepResult nowResult)
        {
            Helper.DeleteAllChild(Content);
            // Every later lookup reads ShouldBeResult.PlayerResults, so an empty expected result
            // is created first when none exists.
            if (result.ShouldBeResult == null)
            {
                result.ShouldBeResult = new TestStepResult();
            }
            // Players are shown in the order of the actual results; expected players with no
            // actual counterpart get no rows.
            foreach (var playerResult in nowResult.PlayerResults)
            {
                InitForPlayer(playerResult, result);
            }
        }

        /// <summary>
        /// Hides this panel and turns the map scroll and replay HUD of the UnitTestControllerStart
        /// singleton back on.
        /// </summary>
        public void Close()
        {
            UnitTestControllerStart.Instance.MapScroll.SetActive(true);
            UnitTestControllerStart.Instance.ReplayHUD.SetActive(true);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Finds or creates the expected entry for this player by exact UserId match, then appends
        /// the header, moral and hand rows and one block per unit.
        /// </summary>
        private void InitForPlayer(TestPlayerResult playerResult, UnitTestSaveActionScruct result)
        {
            var currentPlayerSB = result.ShouldBeResult.PlayerResults
                .FirstOrDefault(x => x.UserId.Equals(playerResult.UserId));
            // A missing entry is added to the expected list at once, so opening the panel adds an
            // expected player for every actual one, even if nothing is set.
            if (currentPlayerSB == null)
            {
                currentPlayerSB = new TestPlayerResult();
                currentPlayerSB.UserId = playerResult.UserId;
                result.ShouldBeResult.PlayerResults.Add(currentPlayerSB);
            }

            var go = Instantiate(HeadPrefab);
            go.GetChildByName("Field").GetComponent<Text>().text = "User";
            go.GetChildByName("Value").GetComponent<Text>().text = playerResult.UserId;
            // SetParent with worldPositionStays false keeps the prefab's local layout values
            // instead of adjusting them to preserve world position, which suits UI rows.
            go.transform.SetParent(Content.transform, false);

            SetMoralCount(playerResult, currentPlayerSB).transform.SetParent(Content.transform, false);
            SetCardHand(playerResult, currentPlayerSB).transform.SetParent(Content.transform, false);

            foreach (var unit in playerResult.UnitsResults)
            {
                // Units without a hex are skipped entirely; SetUnitHexDice calls
                // unit.UnitHex.ToString(), so they must not reach it.
                if (unit.UnitHex == null) { continue; }
                InitForUnit(unit, currentPlayerSB);
            }
        }

        /// <summary>
        /// Adds a header row, then the rows for one unit in fixed order: attack dice, defend dice,
        /// hex, one row per stat, abilities and effects. The expected unit is matched by uniqId
        /// within the player's expected units and created when absent.
        /// </summary>
        private void InitForUnit(TestUnitResult unit, TestPlayerResult currentPlayerSb)
        {
            var go = Instantiate(HeadPrefab);
            go.GetChildByName("Field").GetComponent<Text>().text = "Unit";
            go.GetChildByName("Value").GetComponent<Text>().text = unit.uniqId;
            go.transform.SetParent(Content.transform, false);


            var currentUnitSb = currentPlayerSb.UnitsResults
                .FirstOrDefault(x => x.uniqId.Equals(unit.uniqId));
            if (currentUnitSb == null)
            {
                currentUnitSb = new TestUnitResult();
                currentUnitSb.uniqId = unit.uniqId;
                currentPlayerSb.UnitsResults.Add(currentUnitSb);
            }

            SetAttackDice(unit, currentUnitSb).transform.SetParent(Content.transform, false);
            SetDefendDice(unit, currentUnitSb).transform.SetParent(Content.transform, false);
            SetUnitHexDice(unit, currentUnitSb).transform.SetParent(Content.transform, false);

            // Stat rows follow the actual unit's stats; an expected stat whose key the actual unit
            // lacks gets no row.
            foreach (var stat in unit.InGameStats)
            {
                SetStat(stat, currentUnitSb).transform.SetParent(Content.transform, false);
            }

            SetAbilities(unit, currentUnitSb).transform.SetParent(Content.transform, false);
            SetEffects(unit, currentUnitSb).transform.SetParent(Content.transform, false);
        }

        /// <summary>
        /// Shows the actual hex and lets the user type the expected one as two integers separated
        /// by a comma.
        /// </summary>
        private GameObject SetUnitHexDice(TestUnitResult unit, TestUnitResult currentUnitSb)
        {
            var go = Instantiate(FieldPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Unit Hex";
            go.GetChildByName("FieldValue").GetComponent<Text>().text = unit.UnitHex.ToString();


            var moralShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            // An X of -100 marks an expected hex as not set, so such a value leaves the input
            // empty.
            if (currentUnitSb != null && currentUnitSb.UnitHex.X != -100)
            {
                moralShouldBe.text = currentUnitSb.UnitHex.ToString();
            }
            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = moralShouldBe.text;
                // Example: "3,4" splits into two parts and stores Hex(3, 4); " 3 , 4 " also works,
                // since int.TryParse accepts surrounding white space by default.
                var arr = text.Split(new char[] { ',' });

                // Input with any other number of parts, such as "3" or "3,4,5", is ignored without
                // highlighting and keeps the old value.
                if (arr.Count() == 2)
                {
                    var x = -100;
                    if (!int.TryParse(arr[0], out x)) { x = -100; }

                    var y = -100;
                    if (!int.TryParse(arr[1], out y)) { y = -100; }
                    // -100 doubles as the parse-failure marker, so a typed coordinate of -100 is
                    // rejected the same way as "a,4".
                    if (x == -100 || y == -100)
                    {
                        HighLightTextField(moralShouldBe.textComponent);
                        return;
                    }
                    if (currentUnitSb != null)
                    {
                        currentUnitSb.UnitHex = new Hex(x, y);
                    }
                }
            });

            return go;
        }

        /// <summary>
        /// Builds the effects list row: actual effects on the left, the expected and
        /// expected-absent effects in their two grids, and buttons that add to or clear those
        /// lists.
        /// </summary>
        private GameObject SetEffects(TestUnitResult unit, TestUnitResult currentUnitSb)
        {
            var go = Instantiate(ListPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Effects";
            var list = go.GetChildByName("FieldValue");
            var ShouldBeGrid = go.GetChildByName("ShouldBeGrid");
            var ShouldNotBeFrid = go.GetChildByName("ShouldNotBeFrid");
            // Actual effects are plain strings shown as given.
            foreach (var effect in unit.ApplyedEffects)
            {
                var cardItem = Instantiate(TextFieldPrefab);
                cardItem.GetComponent<Text>().text = effect;
                cardItem.transform.SetParent(list.transform, false);
            }

            // Previously saved expectations are redrawn so the grids match the stored lists when
            // the panel opens.
            if (currentUnitSb != null && currentUnitSb.ApplyedEffects.Count != 0)
            {
                foreach (var effect in currentUnitSb.ApplyedEffects)
                {
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = effect.ToString();
                    cardItem.transform.SetParent(ShouldBeGrid.transform, false);
                }
            }
            if (currentUnitSb != null && currentUnitSb.ApplyedEffectsNot.Count != 0)
            {
                foreach (var effect in currentUnitSb.ApplyedEffectsNot)
                {
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = effect.ToString();
                    cardItem.transform.SetParent(ShouldNotBeFrid.transform, false);
                }
            }

            var cardShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            var cardShouldNotBe = go.GetChildByName("ShouldNotBe").GetComponent<InputField>();
            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = cardShouldBe.text;
                // Any non-empty text is accepted as an effect name; unlike cards, there is no
                // lookup against a known set.
                if (string.IsNullOrEmpty(text))
                {
                    HighLightTextField(cardShouldBe.textComponent);
                    return;
                }

                if (currentUnitSb != null)
                {
                    // The list accepts duplicates, so clicking Set twice with the same text stores
                    // and shows the entry twice.
                    currentUnitSb.ApplyedEffects.Add(text);
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = text;
                    cardItem.transform.SetParent(ShouldBeGrid.transform, false);
                }
            });
            // Same as Set, but for effects that the unit must not have after the turn.
            go.GetChildByName("SetNotButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = cardShouldNotBe.text;
                if (string.IsNullOrEmpty(text))
                {
                    HighLightTextField(cardShouldNotBe.textComponent);
                    return;
                }
                if (currentUnitSb != null)
                {
                    currentUnitSb.ApplyedEffectsNot.Add(text);
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = text;
                    cardItem.transform.SetParent(ShouldNotBeFrid.transform, false);
                }
            });
            // Clears both expected lists and their grids together; the input fields keep their
            // text.
            go.GetChildByName("ClearAllButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (currentUnitSb != null)
                {
                    currentUnitSb.ApplyedEffects.Clear();
                    currentUnitSb.ApplyedEffectsNot.Clear();
                    Helper.DeleteAllChild(ShouldNotBeFrid.transform);
                    Helper.DeleteAllChild(ShouldBeGrid.transform);
                }
            });

            return go;
        }

        /// <summary>
        /// Same layout as the effects row, but entries are AbilityType values parsed from the typed
        /// name.
        /// </summary>
        private GameObject SetAbilities(TestUnitResult unit, TestUnitResult currentUnitSb)
        {
            var go = Instantiate(ListPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Applyed abilities";
            var list = go.GetChildByName("FieldValue");
            var ShouldBeGrid = go.GetChildByName("ShouldBeGrid");
            var ShouldNotBeFrid = go.GetChildByName("ShouldNotBeFrid");
            foreach (AbilityType ability in unit.ApplyedAbilities)
            {
                var cardItem = Instantiate(TextFieldPrefab);
                cardItem.GetComponent<Text>().text = ability.ToString();
                cardItem.transform.SetParent(list.transform, false);
            }
            if (currentUnitSb != null && currentUnitSb.ApplyedAbilities.Count != 0)
            {
                foreach (AbilityType ability in currentUnitSb.ApplyedAbilities)
                {
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = ability.ToString();
                    cardItem.transform.SetParent(ShouldBeGrid.transform, false);
                }
            }
            if (currentUnitSb != null && currentUnitSb.ApplyedAbilitiesNot.Count != 0)
            {
                foreach (AbilityType ability in currentUnitSb.ApplyedAbilitiesNot)
                {
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = ability.ToString();
                    cardItem.transform.SetParent(ShouldNotBeFrid.transform, false);
                }
            }

            var cardShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            var cardShouldNotBe = go.GetChildByName("ShouldNotBe").GetComponent<InputField>();
            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = cardShouldBe.text;
                AbilityType abilityType;
                try
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException for empty or
                    // unknown names, which the catch turns into a highlight.
                    abilityType = (AbilityType)Enum.Parse(typeof(AbilityType), text);
                }
                catch (ArgumentException)
                {
                    HighLightTextField(cardShouldBe.textComponent);
                    return;
                }
                // A numeric string such as "999" parses without error to an undefined value, so
                // IsDefined rejects it as well.
                if (!Enum.IsDefined(typeof(AbilityType), abilityType))
                {
                    HighLightTextField(cardShouldBe.textComponent);
                    return;
                }

                if (currentUnitSb != null)
                {
                    currentUnitSb.ApplyedAbilities.Add(abilityType);
                    var cardItem = Instantiate(TextFieldPrefab);
                    // The grid shows the text as typed, while a rebuilt panel shows
                    // ability.ToString(); a numeric entry of a defined value such as "2" therefore
                    // shows as the number now and as the name later.
                    cardItem.GetComponent<Text>().text = text;
                    cardItem.transform.SetParent(ShouldBeGrid.transform, false);
                }
            });
            // Counterpart of Set for abilities that must not be applied, with the same parsing and
            // IsDefined checks, storing into ApplyedAbilitiesNot.
            go.GetChildByName("SetNotButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = cardShouldNotBe.text;
                AbilityType abilityType;
                try
                {
                    abilityType = (AbilityType)Enum.Parse(typeof(AbilityType), text);
                }
                catch (ArgumentException)
                {
                    HighLightTextField(cardShouldNotBe.textComponent);
                    return;
                }
                if (!Enum.IsDefined(typeof(AbilityType), abilityType))
                {
                    HighLightTextField(cardShouldNotBe.textComponent);
                    return;
                }

                if (currentUnitSb != null)
                {
                    currentUnitSb.ApplyedAbilitiesNot.Add(abilityType);
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = text;
                    cardItem.transform.SetParent(ShouldNotBeFrid.transform, false);
                }
            });
            go.GetChildByName("ClearAllButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (currentUnitSb != null)
                {
                    currentUnitSb.ApplyedAbilities.Clear();
                    currentUnitSb.ApplyedAbilitiesNot.Clear();
                    Helper.DeleteAllChild(ShouldNotBeFrid.transform);
                    Helper.DeleteAllChild(ShouldBeGrid.transform);
                }
            });

            return go;
        }

        /// <summary>
        /// Row for one named stat from the actual unit's InGameStats dictionary; the expected value
        /// is stored under the same key.
        /// </summary>
        private GameObject SetStat(KeyValuePair<string, int> stat, TestUnitResult currentUnitSb)
        {
            var go = Instantiate(FieldPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = stat.Key;
            go.GetChildByName("FieldValue").GetComponent<Text>().text = stat.Value.ToString();

            var moralShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            // The input is prefilled only when the expected unit already has this key.
            if (currentUnitSb != null && currentUnitSb.InGameStats.ContainsKey(stat.Key))
            {
                moralShouldBe.text = currentUnitSb.InGameStats[stat.Key].ToString();
            }

            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = moralShouldBe.text;
                var value = -1;
                // -1 stands for both a parse failure and an unset value, so typing -1 highlights
                // the field; 0 and other negatives are accepted.
                if (!int.TryParse(text, out value)) { value = -1; }

                if (value == -1)
                {
                    HighLightTextField(moralShouldBe.textComponent);
                    return;
                }

                if (currentUnitSb != null)
                {
                    // Adds the key on first set and overwrites it afterwards, since Dictionary.Add
                    // throws on a duplicate key.
                    if (!currentUnitSb.InGameStats.ContainsKey(stat.Key))
                    {
                        currentUnitSb.InGameStats.Add(stat.Key, value);
                    }
                    else
                    {
                        currentUnitSb.InGameStats[stat.Key] = value;
                    }
                }
            });

            return go;
        }

        /// <summary>
        /// Actual attack dice count beside an editable expected count, where -1 in the expected
        /// unit means not set and leaves the input empty.
        /// </summary>
        private GameObject SetAttackDice(TestUnitResult unit, TestUnitResult currentUnitSb)
        {
            var go = Instantiate(FieldPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Attack Dice";
            go.GetChildByName("FieldValue").GetComponent<Text>().text = unit.AttackDiceCount.ToString();

            var moralShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            if (currentUnitSb != null && currentUnitSb.AttackDiceCount != -1)
            {
                moralShouldBe.text = currentUnitSb.AttackDiceCount.ToString();
            }

            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = moralShouldBe.text;
                var value = -1;
                // Example: "3" stores 3, while "abc" or an empty field fails to parse, becomes -1
                // and only triggers the red flash.
                if (!int.TryParse(text, out value)) { value = -1; }

                if (value == -1)
                {
                    HighLightTextField(moralShouldBe.textComponent);
                    return;
                }



                if (currentUnitSb != null)
                {
                    currentUnitSb.AttackDiceCount = value;
                }
            });

            return go;
        }

        /// <summary>
        /// Mirrors SetAttackDice for DefendDiceCount, with the same -1 marker for unset and invalid
        /// input.
        /// </summary>
        private GameObject SetDefendDice(TestUnitResult unit, TestUnitResult currentUnitSb)
        {
            var go = Instantiate(FieldPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Defend Dice";
            go.GetChildByName("FieldValue").GetComponent<Text>().text = unit.DefendDiceCount.ToString();

            var moralShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            if (currentUnitSb != null && currentUnitSb.DefendDiceCount != -1)
            {
                moralShouldBe.text = currentUnitSb.DefendDiceCount.ToString();
            }

            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = moralShouldBe.text;
                var value = -1;
                if (!int.TryParse(text, out value)) { value = -1; }

                if (value == -1)
                {
                    HighLightTextField(moralShouldBe.textComponent);
                    return;
                }



                if (currentUnitSb != null)
                {
                    currentUnitSb.DefendDiceCount = value;
                }
            });

            return go;
        }

        /// <summary>
        /// Player-level row for the moral count, following the same -1 convention as the dice rows.
        /// </summary>
        private GameObject SetMoralCount(TestPlayerResult playerResult, TestPlayerResult currentPlayerSB)
        {
            var go = Instantiate(FieldPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Мораль";
            go.GetChildByName("FieldValue").GetComponent<Text>().text = playerResult.MoralCount.ToString();

            var moralShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            if (currentPlayerSB != null && currentPlayerSB.MoralCount != -1)
            {
                moralShouldBe.text = currentPlayerSB.MoralCount.ToString();
            }

            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = moralShouldBe.text;
                var moral = -1;
                if (!int.TryParse(text, out moral)) { moral = -1; }

                if (moral == -1)
                {
                    HighLightTextField(moralShouldBe.textComponent);
                    return;
                }



                if (currentPlayerSB != null)
                {
                    currentPlayerSB.MoralCount = moral;
                }
            });

            return go;
        }


        /// <summary>
        /// Hand row for a player: actual cards, expected cards and expected-absent cards, each card
        /// held as a string key.
        /// </summary>
        private GameObject SetCardHand(TestPlayerResult playerResult, TestPlayerResult currentPlayerSB)
        {
            var go = Instantiate(ListPrefab);
            go.GetChildByName("FieldName").GetComponent<Text>().text = "Card hand";
            var list = go.GetChildByName("FieldValue");
            var ShouldBeGrid = go.GetChildByName("ShouldBeGrid");
            var ShouldNotBeFrid = go.GetChildByName("ShouldNotBeFrid");
            foreach(var card in playerResult.Hand)
            {
                var cardItem = Instantiate(TextFieldPrefab);
                cardItem.GetComponent<Text>().text = card;
                cardItem.transform.SetParent(list.transform, false);
            }
            if (currentPlayerSB != null && currentPlayerSB.Hand.Count != 0)
            {
                foreach (var card in currentPlayerSB.Hand)
                {
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = card;
                    cardItem.transform.SetParent(ShouldBeGrid.transform, false);
                }
            }
            if (currentPlayerSB != null && currentPlayerSB.HandNot.Count != 0)
            {
                foreach (var card in currentPlayerSB.HandNot)
                {
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = card;
                    cardItem.transform.SetParent(ShouldNotBeFrid.transform, false);
                }
            }

            var cardShouldBe = go.GetChildByName("ShouldBe").GetComponent<InputField>();
            var cardShouldNotBe = go.GetChildByName("ShouldNotBe").GetComponent<InputField>();
            go.GetChildByName("SetButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = cardShouldBe.text;
                // Only keys present in Game.I.Config.Cards are accepted, matched by an exact
                // dictionary lookup on the typed text.
                if (!Game.I.Config.Cards.ContainsKey(text))
                {
                    HighLightTextField(cardShouldBe.textComponent);
                    return;
                }

                if (currentPlayerSB != null)
                {
                    currentPlayerSB.Hand.Add(text);
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = text;
                    cardItem.transform.SetParent(ShouldBeGrid.transform, false);
                }
            });
            // Stores a card that must not be in the hand, checked against the same card config.
            go.GetChildByName("SetNotButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                var text = cardShouldNotBe.text;
                if (!Game.I.Config.Cards.ContainsKey(text))
                {
                    HighLightTextField(cardShouldNotBe.textComponent);
                    return;
                }
                if (currentPlayerSB != null)
                {
                    currentPlayerSB.HandNot.Add(text);
                    var cardItem = Instantiate(TextFieldPrefab);
                    cardItem.GetComponent<Text>().text = text;
                    cardItem.transform.SetParent(ShouldNotBeFrid.transform, false);
                }
            });
            // Empties both expected card lists and removes their displayed entries; the actual
            // hand on the left is untouched.
            go.GetChildByName("ClearAllButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                currentPlayerSB.HandNot.Clear();
                currentPlayerSB.Hand.Clear();
                Helper.DeleteAllChild(ShouldNotBeFrid.transform);
                Helper.DeleteAllChild(ShouldBeGrid.transform);
            });

            return go;
        }

        /// <summary>
        /// Flashes a text red, black, red, black by nesting three Waiter.Instance.Wait calls of 0.3
        /// each, so each color change is scheduled only from inside the previous callback and the
        /// steps run in order. The text ends black whatever color it had before.
        /// </summary>
        private void HighLightTextField(Text textField)
        {
            textField.color = Color.red;
            Waiter.Instance.Wait(0.3f, () => {
                textField.color = Color.black;
                Waiter.Instance.Wait(0.3f, () => {
                    textField.color = Color.red;
                    Waiter.Instance.Wait(0.3f, () => {
                        textField.color = Color.black;
                    });
                });
            });
        }
    }
}
