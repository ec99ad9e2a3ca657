using Assets.Admin;
using Assets.Scripts.Controllers.UI;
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
    /// map view (MapViewHelper and MapViewController), which wakes with it; AnimationViewController;
    /// EndTurnTimer; TimeLineController (the builders shared with the Game scene). The templates lie
    /// under an inactive "Prefabs" object. Rendering stays inert; the art is blank.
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
            var templates = Hidden(go, "Templates");
            var battleButton = Child(templates, "BattleButton");
            Add<Image>(battleButton);
            Add<Button>(battleButton);
            var text = Add<Text>(Child(battleButton, "Text"));
            Add<ReplayButtonBattle>(battleButton, b => b.ButtonText = text);
            var gameCanvas = Hidden(go, "GameCanvas");
            MapView(Child(gameCanvas, "Map"), Child(gameCanvas, "MapView"), prefabs);
            Add<ReplayConnection>(go, c =>
            {
                c.BattleButton = battleButton;
                c.GameCanvas = gameCanvas;
            });

            var receiver = Root("StaticDataReciever");
            Add<SocketIOComponent>(receiver, s => s.url = Settings.SocketUrl("replays"));
            Add<StaticDataReciever>(receiver);

            AnimationView(Root("AnimationViewController"), prefabs);
            Add<EndTurnTimer>(Root("EndTurnTimer"));
            TimeLine(Root("TimeLine"), prefabs);
            Activate();
        }
    }
}
