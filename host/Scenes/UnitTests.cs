using Assets.Admin.UnitTests.Scripts;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The rule test harness: UnitTestInit with its socket (the server stand-in's "unittests"
    /// socket) and UnitTestControllerStart with its screens: the start screen, the HUDs that set up
    /// units, cards and dice (Create*HudController), save a test (SaveTestHudController), enter the
    /// expected results of a step (TurnResultHudController) and show a run's results
    /// (AllTestResultHudController), and the button and row templates they copy. The battle view of
    /// the visual recording (map, unit figures) is not built: a figure needs its art.
    /// </summary>
    public class UnitTests : HostScene
    {
        public override string Name => "UnitTests";

        private GameObject _templates;

        public override void Build()
        {
            var initGo = Root("UnitTestInit");
            var controllerGo = Root("UnitTestControllerStart");
            var windowCanvas = Root("WindowCanvas");
            _templates = Hidden(controllerGo, "Templates");

            var startScreen = Hidden(controllerGo, "StartScreen");
            Add<SocketIOComponent>(initGo, s => s.url = Settings.SocketUrl("unittests"));
            Add<UnitTestInit>(initGo, c => c.StartScreen = startScreen);

            var button = Template("Button", "Text");
            Add<Button>(button);
            var unitCreate = Hidden(controllerGo, "UnitCreateHUD");
            Add<CreateUnitHudController>(unitCreate);
            var cardCreate = Hidden(controllerGo, "CardCreateHUD");
            Add<CreateCardHudController>(cardCreate);
            var random = Hidden(controllerGo, "RandomHUD");
            Add<CreateRandomHudController>(random);
            var saveTest = Hidden(controllerGo, "SaveTestHUD");
            Add<SaveTestHudController>(saveTest);

            var turnResult = Add<TurnResultHudController>(Hidden(controllerGo, "TurnResultHUD"), c =>
            {
                c.FieldPrefab = Template("Field", "FieldName", "FieldValue");
                Add<InputField>(Child(c.FieldPrefab, "ShouldBe"));
                Add<Button>(Child(c.FieldPrefab, "SetButton"));
                c.ListPrefab = Template("List", "FieldName");
                foreach (var name in new[] { "FieldValue", "ShouldBeGrid", "ShouldNotBeFrid" }) Child(c.ListPrefab, name);
                foreach (var name in new[] { "ShouldBe", "ShouldNotBe" }) Add<InputField>(Child(c.ListPrefab, name));
                foreach (var name in new[] { "SetButton", "SetNotButton", "ClearAllButton" }) Add<Button>(Child(c.ListPrefab, name));
                c.HeadPrefab = Template("Head", "Field", "Value");
                c.TextFieldPrefab = Template("TextField");
                Add<Text>(c.TextFieldPrefab);
            });
            var allResults = Add<AllTestResultHudController>(Hidden(controllerGo, "AllTestResultHUD"), c => c.Field = Template("Result", "Field", "Value"));

            Add<UnitTestControllerStart>(controllerGo, c =>
            {
                c.StartScreen = startScreen;
                c.ButtonPrefab = button.GetComponent<Button>();
                c.UnitCreateHUD = unitCreate;
                c.CardCreateHUD = cardCreate;
                c.RandomHUD = random;
                c.SaveTestHUD = saveTest;
                c.TurnResultHUD = turnResult;
                c.AllTestResultHud = allResults;
                c.WindowCanvas = windowCanvas;
            });

            Activate();
        }

        /// <summary>A template to copy (not itself in the scene's play), with a Text on each named child.</summary>
        private GameObject Template(string name, params string[] texts)
        {
            var go = Child(_templates, name);
            foreach (var text in texts) Add<Text>(Child(go, text));
            return go;
        }
    }
}
