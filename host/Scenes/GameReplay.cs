using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The replay scene that the replay list loads (ReplayWindowController.LoadLevel, then
    /// ReplayViewController.Init): ReplayViewController with its play, pause, one-step and step-back
    /// buttons, settings group, names and scroll bar (whose value changes call ChangeValue), over the
    /// battle view as the Game and ReplayDebug scenes build it: the map view (MapViewHelper,
    /// MapViewController), AnimationViewController, EndTurnTimer and TimeLineController, their
    /// templates under an inactive "Prefabs" object. Rendering stays inert; the art is blank.
    /// </summary>
    public class GameReplay : HostScene
    {
        public override string Name => "GameReplay";

        public override void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            AnimationView(Root("AnimationView"), prefabs);
            MapView(Root("MapViewHelper"), Root("MapView"), prefabs);
            Add<EndTurnTimer>(Root("EndTurn"));
            TimeLine(Root("TimeLine"), prefabs);
            var view = Root("ReplayView");
            Add<ReplayViewController>(view, c =>
            {
                c.ScrollBar = Child(view, "ScrollBar").AddComponent<Scrollbar>();
                c.ScrollBar.onValueChanged.AddListener(value => c.ChangeValue());
            });
            Activate();
        }
    }
}
