using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Admin;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Map;
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using AdminRoot = Assets.Admin.Admin;

namespace Tests
{
    /// <summary>The in-house tools (the Admin scene and the ColorTools scene) over the server stand-in.</summary>
    public class EditorTests
    {
        /// <summary>
        /// A single client runs the whole map editor test: it loads "field", edits it, saves the
        /// result as "meadow", then reloads "meadow" and checks every edit survived the round trip
        /// through the server's static data.
        /// </summary>
        [Fact]
        public void TheMapEditorPaintsPlacesRemovesAndSavesAMapThatTheNextStaticDataCarries()
        {
            using var server = ServerStandIn.Start();
            using var log = new LogCapture();
            using var client = HostClient.Start("Admin");
            // Admin and StaticDataReciever each ask for the static data once the socket opens.
            Assert.True(client.RunUntil(() => log.Count("OnGetConfig") == 2), server.Log + log);
            AdminRoot.I.AdminTopMenu.GetComponent<AdminTopMenuController>().OnMapEditorTabButtonClick();
            Assert.True(client.RunUntil(() => MapEditorController.I != null));
            var editor = MapEditorController.I;
            Assert.Equal(263, editor.Map.Cells.Count);
            Assert.All(editor.Map.Cells, c => Assert.True(c.Passability == 0 && c.ObjectId == ""));

            // Loading "field" draws its two map objects. One frame is stepped before ObjectsAt
            // reads the drawn children.
            editor.MapName.text = "field";
            editor.OnLoadButtonClick();
            FrameRunner.Step();
            Assert.Equal(new[] { "-3,2", "3,-2" }, ObjectsAt(editor));

            // The buttons named "-1" and "-3" pick a passability brush. The following map clicks
            // give hex (0,1) passability -1 and hex (1,1) passability -3, as checked after the
            // reload.
            Click(editor.gameObject.GetChildByName("-1"));
            MapClick(new Hex(0, 1));
            Click(editor.gameObject.GetChildByName("-3"));
            MapClick(new Hex(1, 1));
            // Each of these modes marks the next clicked hex. These are checked after the reload:
            // left default (-4,-3), right default (4,3), token (0,2), and the single random cover
            // place (1,2).
            editor.OnLeftDefaultPosClick();
            MapClick(new Hex(-4, -3));
            editor.OnRightDefaultPosClick();
            MapClick(new Hex(4, 3));
            editor.OnTokenPosClick();
            MapClick(new Hex(0, 2));
            editor.OnRandomCoverPlaceClick();
            MapClick(new Hex(1, 2));
            // The stone goes on (2,1), which also becomes passability -1. The right click on
            // (-3,2) removes field's object there and resets that hex to 0, so the objects go from
            // {-3,2; 3,-2} to {2,1; 3,-2}.
            Click(editor.ObjectsButtonsRoot.gameObject.GetChildByName("stone"));
            MapClick(new Hex(2, 1));
            MapClick(new Hex(-3, 2), PointerEventData.InputButton.Right);
            FrameRunner.Step();
            Assert.Equal(new[] { "2,1", "3,-2" }, ObjectsAt(editor));

            // Saving under a new name adds a map: "field" is still found after the save.
            editor.MapName.text = "meadow";
            editor.OnSaveButtonClick();
            // MapSaved makes Admin ask again; the static data then holds the saved map.
            Assert.True(client.RunUntil(() => log.Count("OnGetConfig") == 3 && Game.I.Maps.GetMapByName("meadow") != null), server.Log);
            // The map is reloaded from the refreshed static data rather than kept in the editor,
            // so the asserts below see what the server stored.
            editor.MapName.text = "meadow";
            editor.OnLoadButtonClick();
            FrameRunner.Step();

            var map = editor.Map;
            Assert.Equal("meadow", map.Name);
            Assert.Equal(-1, map.GetCell(0, 1).Passability);
            Assert.Equal(-3, map.GetCell(1, 1).Passability);
            Assert.Equal("stone", map.GetCell(2, 1).ObjectId);
            Assert.Equal(-1, map.GetCell(2, 1).Passability);
            // A removed object may come back as null, so null and "" are treated alike.
            Assert.Equal("", map.GetCell(-3, 2).ObjectId ?? "");
            Assert.Equal(0, map.GetCell(-3, 2).Passability);
            Assert.Contains("-4,-3", map.DefaultLeftPositions.Select(Text));
            Assert.Contains("4,3", map.DefaultRightPositions.Select(Text));
            Assert.Contains("0,2", map.MapTokenPositions.Select(Text));
            Assert.Equal(new[] { "1,2" }, map.RandomMapObjectsPositions.Select(Text));
            Assert.Equal(new[] { "2,1", "3,-2" }, ObjectsAt(editor));
            Assert.NotNull(Game.I.Maps.GetMapByName("field"));
            Assert.DoesNotContain("Exception:", log.ToString());
        }

        /// <summary>
        /// Two clients run one after the other. The first edits and saves a new object, and the
        /// second starts fresh and must find it in the static data it receives.
        /// </summary>
        [Fact]
        public void TheMapObjectEditorSavesZonesFlagsAndTypeThatTheNextStaticDataCarries()
        {
            using var server = ServerStandIn.Start();
            using var log = new LogCapture();
            using (var client = HostClient.Start("Admin"))
            {
                // Each client start logs OnGetConfig twice. The capture spans both clients, so the
                // second client waits for a total of 4.
                Assert.True(client.RunUntil(() => log.Count("OnGetConfig") == 2), server.Log + log);
                var objectEditor = AdminRoot.I.MapObjectEditor;
                objectEditor.ObjectNameText.text = "pine";
                // Finishing the name edit with an unknown name selects a new object "pine", whose
                // dice count field shows 1.
                objectEditor.OnObjectNameEditFinish();
                Assert.Equal("pine", objectEditor.SelectedObject.Name);
                Assert.Equal("1", objectEditor.ObjectDiceCountText.text);

                // What Ctrl+click and Shift+click on a hex reach in Update: the zone takes the hex and the markers are redrawn.
                objectEditor.SelectedObject.BlockZone.Add(new Hex(1, 0));
                objectEditor.SelectedObject.ShadowHexes.Add(new Hex(0, -1));
                objectEditor.UpdateBlockAndShadows();
                // There are three markers under FloorRoot. That matches two block hexes and one
                // shadow hex, since the block zone already held (0,0) before (1,0) was added, as
                // the saved zone shows.
                Assert.Equal(3, objectEditor.FloorRoot.childCount);

                objectEditor.ObjectDiceCountText.text = "2";
                objectEditor.ObjectIsWall.isOn = true;
                objectEditor.ObjectUseMini.isOn = true;
                // The dropdown is set by the index of the option whose text is "Roof". FindIndex
                // gives -1 if no option has that text.
                objectEditor.MapObjectTypeDropdown.value = objectEditor.MapObjectTypeDropdown.options.FindIndex(o => o.text == "Roof");
                objectEditor.OnSaveObjectSettingsButtonClick();
                // The test waits for the server to log the SaveObject request before the client is
                // disposed, so the save is not cut off.
                Assert.True(client.RunUntil(() => server.Log.Contains("<- SaveObject")), server.Log);
            }

            using (var client = HostClient.Start("Admin"))
            {
                Assert.True(client.RunUntil(() => log.Count("OnGetConfig") == 4), server.Log + log);
                var saved = AdminRoot.I.Config.GetMapObjectByName("pine");
                Assert.Equal(new[] { "0,0", "1,0" }, saved.BlockZone.Select(Text));
                Assert.Equal(new[] { "0,-1" }, saved.ShadowHexes.Select(Text));
                // IsAnimated was never set, so it must still be false after the save.
                Assert.True(saved.DiceDown == 2 && saved.IsWall && saved.UseMiniHide && !saved.IsAnimated);
                Assert.Equal(MapObject.MapObjectType.Roof, saved.Type);

                var objectEditor = AdminRoot.I.MapObjectEditor;
                // Clicking the saved object's button loads its settings back into the editor
                // fields.
                Click(objectEditor.ObjectsButtonsRoot.gameObject.GetChildByName("pine"));
                Assert.Equal("2", objectEditor.ObjectDiceCountText.text);
                Assert.True(objectEditor.ObjectIsWall.isOn);
                Assert.Equal("Roof", objectEditor.MapObjectTypeDropdown.options[objectEditor.MapObjectTypeDropdown.value].text);
            }
            Assert.DoesNotContain("Exception:", log.ToString());
        }

        /// <summary>
        /// Nothing is saved here: each check reads the UnitData objects the editor rows point at.
        /// </summary>
        [Fact]
        public void TheUnitEditorsChangeStatsAbilitiesAndTextsInMemory()
        {
            using var server = ServerStandIn.Start();
            using var log = new LogCapture();
            using var client = HostClient.Start("Admin");
            Assert.True(client.RunUntil(() => log.Count("OnGetConfig") == 2), server.Log + log);
            AdminRoot.I.AdminTopMenu.GetComponent<AdminTopMenuController>().OnUnitTabButtonClick();
            FrameRunner.Step();
            var unitEditor = AdminRoot.I.UnitEditorController;
            // There is one row per unit of the static data, named by its key and in the same
            // order.
            Assert.Equal(Game.I.Config.Units.Keys, unitEditor.unitsObj.Select(u => u.name));
            // Each row edits the UnitData it was made from (the static data's unit).
            var units = unitEditor.unitsObj.ToDictionary(u => u.name, u => u.GetComponent<OneUnitEditor>().UnitData);
            var row = unitEditor.unitsObj.Single(u => u.name == "spearman2");
            var spearman = units["spearman2"];
            Assert.Equal(3, spearman.Stats["Toughness"]);
            // Every unit's Armor is taken before the header's minus button, which lowers each
            // unit's Armor by one.
            var armor = units.ToDictionary(u => u.Key, u => u.Value.Stats["Armor"]);
            // Two clicks on the plus button raise Toughness from 3 to 5, and the row's label shows
            // the new value.
            Click(row.GetChildByName("Toughness").GetChildByName("PlusButton"));
            Click(row.GetChildByName("Toughness").GetChildByName("PlusButton"));
            Assert.Equal(5, spearman.Stats["Toughness"]);
            Assert.Equal("5", row.GetChildByName("Toughness").GetChildByName("Value").GetComponent<Text>().text);
            Click(unitEditor.grid.GetChildByName("Header").GetChildByName("Armor").GetChildByName("MinusButton"));
            Assert.All(units, u => Assert.Equal(armor[u.Key] - 1, u.Value.Stats["Armor"]));

            Click(row.GetChildByName("AbilityButton"));
            var abilityEditor = UnitAbilityEditor.I;
            Assert.True(abilityEditor.gameObject.activeInHierarchy);
            var types = Enum.GetValues(typeof(AbilityType)).Cast<AbilityType>().ToList();
            // The ability grid has one row per AbilityType in enum order, so the enum index finds
            // the row. The abilities are added in click order, and deleting the first row of
            // UnitGrid removes Swoop.
            Click(abilityEditor.Grid.GetChild(types.IndexOf(AbilityType.Swoop)).gameObject.GetChildByName("AddButton"));
            Click(abilityEditor.Grid.GetChild(types.IndexOf(AbilityType.SteadyAim)).gameObject.GetChildByName("AddButton"));
            Assert.Equal(new[] { AbilityType.Swoop, AbilityType.SteadyAim }, spearman.AbilityId);
            Click(abilityEditor.UnitGrid.GetChild(0).gameObject.GetChildByName("DeleteButton"));
            Assert.Equal(new[] { AbilityType.SteadyAim }, spearman.AbilityId);

            Click(row.GetChildByName("LocalizationButton"));
            var changer = unitEditor.localizationPrefab.GetComponent<UnitLocalizationChanger>();
            Assert.True(changer.gameObject.activeInHierarchy);
            var english = changer.gameObject.GetChildByName("Grid").GetChildByName("en");
            var nameField = english.GetChildByName("NameText").GetComponent<InputField>();
            Assert.Equal("Spearman", nameField.text);
            nameField.text = "Pikeman";
            nameField.Select();
            // Setting InputField.text does not raise onEndEdit, so the handler is invoked directly
            // with the new text.
            nameField.onEndEdit.Invoke("Pikeman");
            // The changer keeps its texts in a private dictionary keyed by text code, then by
            // language. Only "en" was edited, so "ru" keeps its text.
            var texts = (Dictionary<string, Dictionary<string, string>>)typeof(UnitLocalizationChanger)
                .GetField("localization", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(changer);
            Assert.Equal("Pikeman", texts["spearman2_name"]["en"]);
            Assert.Equal("Копейщик", texts["spearman2_name"]["ru"]);
            Assert.DoesNotContain("Exception:", log.ToString());
        }

        /// <summary>
        /// Two ColorTools sessions run. The first previews colours, then saves, edits and deletes
        /// paints; the second checks what the server kept.
        /// </summary>
        [Fact]
        public void ThePaintToolPreviewsColoursAndSavesEditsAndDeletesPaintsThatTheServerKeeps()
        {
            using var server = ServerStandIn.Start();
            using var log = new LogCapture();
            using (var client = HostClient.Start("ColorTools"))
            {
                Assert.True(client.RunUntil(() => ColorTools.Instance != null && ColorTools.Instance.StaticData != null), server.Log + log);
                var tools = ColorTools.Instance;
                Assert.Equal(new[] { "Amairo", "Shu" }, tools.StaticData.Paints.Keys.OrderBy(k => k));
                Assert.Equal(2, ColorToolsPaintList.Instance.Root.childCount);
                Assert.Equal(3, ColorToolsUnitList.Instance.Root.childCount);

                var mask = ColorToolsUnitView.Instance.MaskColorRender;
                // The head field drives Color2 and the body field drives Color1. The
                // three-character hand entry leaves Color3 white.
                tools.HeadInputField.text = "ff0000";
                tools.HeadInputField.GetComponent<ColorToolsInputController>().OnChange();
                tools.BodyInputField.text = "00ff00";
                tools.BodyInputField.GetComponent<ColorToolsInputController>().OnChange();
                tools.HandInputField.text = "00f";
                tools.HandInputField.GetComponent<ColorToolsInputController>().OnChange();
                Assert.Equal(new Color(1, 0, 0, 1), mask.Color2);
                Assert.Equal(new Color(0, 1, 0, 1), mask.Color1);
                Assert.Equal(Color.white, mask.Color3);

                // Save on the body field opens the save panel. The body's colour is stored as
                // "Midori" (00ff00, as the second session shows), and the paint list grows to
                // three cards.
                tools.BodyInputField.GetComponent<ColorToolsInputController>().OnSave();
                Assert.True(ColorToolsSavePanel.Instance.gameObject.activeSelf);
                ColorToolsSavePanel.Instance.NameField.text = "Midori";
                ColorToolsSavePanel.Instance.OnSave();
                Assert.Equal(3, ColorToolsPaintList.Instance.Root.childCount);

                // The edit panel shows Shu's stored hex, EF454A. After saving, the card's label
                // reads "name (hex)", which is the form Card matches on.
                Card("Shu").OnEditClick();
                Assert.Equal("EF454A", ColorToolsEditPanel.Instance.ColorHexField.text);
                ColorToolsEditPanel.Instance.ColorHexField.text = "aa0000";
                ColorToolsEditPanel.Instance.OnSave();
                Assert.Equal("Shu (aa0000)", Card("Shu").ColortName.text);
                // The deletion is only checked on the server, so the test waits for its
                // DeletePaint line before the client is disposed.
                Card("Amairo").OnDeleteClick();
                Assert.True(client.RunUntil(() => server.Log.Contains("<- DeletePaint")), server.Log);
            }

            using (var client = HostClient.Start("ColorTools"))
            {
                Assert.True(client.RunUntil(() => ColorTools.Instance != null && ColorTools.Instance.StaticData != null), server.Log);
                var paints = ColorTools.Instance.StaticData.Paints;
                // Amairo is gone and Midori is added. Shu's new colour is kept along with its
                // unchanged NameCode.
                Assert.Equal(new[] { "Midori", "Shu" }, paints.Keys.OrderBy(k => k));
                Assert.Equal("00ff00", paints["Midori"].HexColor);
                Assert.Equal("aa0000", paints["Shu"].HexColor);
                Assert.Equal("paint_shu_name", paints["Shu"].NameCode);
            }
            Assert.DoesNotContain("Exception:", log.ToString());
        }

        /// <summary>
        /// The card is found by the label prefix "name (". Matching the " (" too stops "Shu" from
        /// also matching a paint whose name only begins with "Shu". Single throws if no card or
        /// more than one card matches.
        /// </summary>
        private static ColorToolsColorCard Card(string paint)
        {
            return Children<ColorToolsColorCard>(ColorToolsPaintList.Instance.Root)
                .Single(c => c.ColortName.text.StartsWith(paint + " ("));
        }

        /// <summary>The component of each live child.</summary>
        private static IEnumerable<T> Children<T>(Transform root) where T : Component
        {
            // Children without the component are skipped, and the rest are yielded in child order.
            for (int i = 0; i < root.childCount; i++)
            {
                var component = root.GetChild(i).GetComponent<T>();
                if (component != null) yield return component;
            }
        }

        /// <summary>
        /// A hex is written as "x,y". For example, Hex(3,-2) becomes "3,-2", the form the asserts
        /// compare.
        /// </summary>
        private static string Text(Hex hex) => hex.X + "," + hex.Y;

        /// <summary>A left click on a button: it is selected, then its listeners run.</summary>
        private static void Click(GameObject button)
        {
            // The click is sent straight to Button.OnPointerClick with the left button set,
            // because Unity's Button ignores other buttons and also ignores inactive or
            // non-interactable buttons.
            button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        }

        /// <summary>A click on the map layer at the screen point where the hex is drawn.</summary>
        private static void MapClick(Hex hex, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            // The hex goes to world space through HexToWorld, then to a screen point through the
            // UI camera. MapLayerHelper then receives the same position a real click on that hex
            // would give.
            var screen = AdminRoot.I.UiCam.WorldToScreenPoint(AdminRoot.I.HexToWorld(hex));
            MapEditorController.I.WorkLayer.GetComponent<MapLayerHelper>().OnPointerClick(
                new PointerEventData(EventSystem.current) { button = button, position = new Vector2(screen.x, screen.y) });
        }

        /// <summary>The hexes of the map objects shown on the editor's map.</summary>
        private static string[] ObjectsAt(MapEditorController editor)
        {
            // The positions are sorted, so the result does not depend on the order in which the
            // objects were drawn.
            return Children<MapObjectController>(editor.ObjectsRoot).Select(o => Text(o.Position)).OrderBy(t => t).ToArray();
        }
    }

    /// <summary>Keeps what the code logs (Console.Out) while passing it on.</summary>
    internal sealed class LogCapture : TextWriter
    {
        /// <summary>
        /// This is the writer that was current when the capture started. Every write also goes to
        /// it, and Dispose puts it back.
        /// </summary>
        private readonly TextWriter _old;
        private readonly StringBuilder _text = new StringBuilder();

        public LogCapture()
        {
            _old = Console.Out;
            Console.SetOut(this);
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            // The buffer is locked because writes may come from other threads. ToString and Count
            // read it under the same lock.
            lock (_text) _text.Append(value);
            _old.Write(value);
        }

        public override void Write(string value)
        {
            lock (_text) _text.Append(value);
            _old.Write(value);
        }

        /// <summary>
        /// A line goes through Write(string), so its newline is kept in the buffer too.
        /// </summary>
        public override void WriteLine(string value)
        {
            Write(value + Environment.NewLine);
        }

        /// <summary>How many lines read exactly so.</summary>
        public int Count(string line)
        {
            // Lines are split on '\n' with a trailing '\r' trimmed, so only exact matches count.
            // For example, "OnGetConfig\r\n" counts, but "OnGetConfig done" does not.
            return ToString().Split('\n').Count(l => l.TrimEnd('\r') == line);
        }

        public override string ToString()
        {
            lock (_text) return _text.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            // Console.Out is restored only if it is still this capture, so a writer set after this
            // one is not replaced.
            if (disposing && Console.Out == this) Console.SetOut(_old);
            base.Dispose(disposing);
        }
    }
}
