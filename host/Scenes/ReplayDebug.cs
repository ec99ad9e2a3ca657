using Assets.Admin;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The replay debugger: ReplayConnection with its socket (the server stand-in's "replays" socket)
    /// and the battle button it lists battles and steps with (a template: Button, Image, a "Text" child
    /// and ReplayButtonBattle); StaticDataReciever with its own socket; and the battle view, as far as
    /// ReplayViewUpdater drives it while steps run: AnimationViewController (its animation queue)
    /// and EndTurnTimer. Rendering stays inert; unit figures are not built (a figure
    /// needs its art).
    /// </summary>
    public class ReplayDebug : HostScene
    {
        public override string Name => "ReplayDebug";

        public override void Build()
        {
            var go = Root("ReplayConnection");
            Add<SocketIOComponent>(go, s => s.url = Settings.SocketUrl("replays"));
            var templates = Child(go, "Templates");
            templates.SetActive(false);
            var battleButton = Child(templates, "BattleButton");
            Add<Image>(battleButton);
            Add<Button>(battleButton);
            var text = Add<Text>(Child(battleButton, "Text"));
            Add<ReplayButtonBattle>(battleButton, b => b.ButtonText = text);
            Add<ReplayConnection>(go, c => c.BattleButton = battleButton);

            var receiver = Root("StaticDataReciever");
            Add<SocketIOComponent>(receiver, s => s.url = Settings.SocketUrl("replays"));
            Add<StaticDataReciever>(receiver);

            Add<AnimationViewController>(Root("AnimationViewController"));
            Add<EndTurnTimer>(Root("EndTurnTimer"));
            Activate();
        }
    }
}
