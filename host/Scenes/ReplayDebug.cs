using System.Linq;
using Assets.Admin;
using Assets.Scripts.Common;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The replay debugger: ReplayConnection with its socket (the server stand-in's "replays" socket)
    /// and the battle button it lists battles and steps with (a template: Button, Image, a "Text" child
    /// and ReplayButtonBattle); StaticDataReciever with its own socket; and the battle view, as far as
    /// InitOnMap and ReplayViewUpdater drive it: the GameCanvas that a click on a battle shows, with the
    /// MapViewHelper (map renderers, game camera) and MapViewController (map object and token
    /// templates, path arrows), which wake with it; AnimationViewController with its unit figure,
    /// dice droppers and flying number; EndTurnTimer; TimeLineController with its queue entry. The
    /// templates lie under an inactive "Prefabs" object. Rendering stays inert; the art is blank.
    /// </summary>
    public class ReplayDebug : HostScene
    {
        public override string Name => "ReplayDebug";

        public override void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var go = Root("ReplayConnection");
            Add<SocketIOComponent>(go, s => s.url = Settings.SocketUrl("replays"));
            var templates = Child(go, "Templates");
            templates.SetActive(false);
            var battleButton = Child(templates, "BattleButton");
            Add<Image>(battleButton);
            Add<Button>(battleButton);
            var text = Add<Text>(Child(battleButton, "Text"));
            Add<ReplayButtonBattle>(battleButton, b => b.ButtonText = text);
            var gameCanvas = Child(go, "GameCanvas");
            gameCanvas.SetActive(false);
            var map = Child(gameCanvas, "Map");
            var camera = Child(gameCanvas, "GameCamera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Add<MapViewHelper>(map, c =>
            {
                c.GameCamera = Add<CameraController>(camera);
                c.MapBackImages = Renderers(map, "BackImage", 6);
                c.MapBorderImages = Renderers(map, "Border", 24);
            });
            Add<MapViewController>(Child(gameCanvas, "MapView"), c =>
            {
                c.MapObjectPrefab = Child(prefabs, "MapObject");
                Add<MapObjectController>(c.MapObjectPrefab);
                c.MapTokenPrefab = Child(prefabs, "MapToken");
                Add<MapTokenController>(c.MapTokenPrefab);
                c.Arrows = Enumerable.Range(0, 9).Select(i => Sprite.Create(null, default, default)).ToArray();
                c.ArrowsEnd = c.Arrows.Take(3).ToArray();
            });
            Add<ReplayConnection>(go, c =>
            {
                c.BattleButton = battleButton;
                c.GameCanvas = gameCanvas;
            });

            var receiver = Root("StaticDataReciever");
            Add<SocketIOComponent>(receiver, s => s.url = Settings.SocketUrl("replays"));
            Add<StaticDataReciever>(receiver);

            var animationView = Root("AnimationViewController");
            var dice = DiceTemplate(prefabs);
            Add<AnimationViewController>(animationView, c =>
            {
                c.UnitPrefab = UnitTemplate(prefabs);
                c.MyDropper = Dropper(animationView, "MyDropper", dice);
                c.EnemyDropper = Dropper(animationView, "EnemyDropper", dice);
                c.AnotherMyDropper = Dropper(animationView, "AnotherMyDropper", dice);
                c.AnotherEnemyDropper = Dropper(animationView, "AnotherEnemyDropper", dice);
                c.FlyTextPrefab = Child(prefabs, "FlyText");
                Add<FlyTextController>(c.FlyTextPrefab);
            });
            Add<EndTurnTimer>(Root("EndTurnTimer"));
            var timeLine = Root("TimeLine");
            Add<Assets.Scripts.Controllers.TimeLineController>(timeLine, c =>
            {
                c.SeparatorRoot = Child(timeLine, "Separator").AddComponent<Image>().transform;
                c.UnitPrefab = Child(prefabs, "TimeLineUnit");
                c.UnitPrefab.AddComponent<RectTransform>();
                c.UnitPrefab.AddComponent<CanvasGroup>();
                Add<TimeLineUnitInfo>(c.UnitPrefab);
            });
            Activate();
        }

        /// <summary>A dice: its tumble frame and the shadow it fades.</summary>
        private static GameObject DiceTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "Dice");
            var shadow = Child(go, "Shadow");
            shadow.AddComponent<SpriteRenderer>();
            Add<DiceController>(go, c =>
            {
                c.Images = new[] { Sprite.Create(null, default, default) };
                c.Shadow = shadow.transform;
            });
            return go;
        }

        private static DiceDropperController Dropper(GameObject parent, string name, GameObject dice)
        {
            var go = Child(parent, name);
            Add<SiblingHelper>(go);
            return Add<DiceDropperController>(go, c => c.MyDicePrefab = c.EnemyDicePrefab = dice);
        }
    }
}
