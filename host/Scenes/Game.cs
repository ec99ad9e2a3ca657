using Assets.Scripts.Common;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The battle scene, as far as a PvP room's start reaches it (ActionInitRoom loads it): the
    /// MapViewHelper, AnimationViewController and MapViewController that InitRoom uses (woken
    /// first: InitRoom reads their I, which they set in Start); the setup animation's PauseUIHelper and
    /// VersusController; the CardController of the card exchange (its card prefab a template with
    /// the CardViewController and the child names the code looks up, its timer counting on a
    /// Text); the turn's EndTurnTimer, RoundTimer and TimeLineController; the GameHUDController
    /// (surrender); the map's click handlers UserOnMapEventCreator and AbilityTargetSelector; then
    /// InitRoom. The unit prefab is a template with the parts UnitView looks up (its idle frames are
    /// blank files in data/Resources/Texture/Units).
    /// </summary>
    public class Game : HostScene
    {
        public override string Name => "Game";

        public override void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            Add<MapViewHelper>(Root("MapViewHelper"));
            Add<AnimationViewController>(Root("AnimationView"), c => c.UnitPrefab = UnitTemplate(prefabs));
            Add<MapViewController>(Root("MapView"));
            Add<PauseUIHelper>(Root("PauseUI"));
            Add<EmotionsController>(Root("Emotions"));
            var versus = Root("Versus");
            versus.AddComponent<CanvasGroup>();
            Add<VersusController>(versus, c =>
            {
                c.LeftKamon = Add<KamonController>(Child(versus, "LeftKamon"));
                c.RightKamon = Add<KamonController>(Child(versus, "RightKamon"));
            });

            var cards = Root("Cards");
            var timer = Child(cards, "ReRollTimer");
            timer.AddComponent<Text>();
            Add<CardController>(cards, c =>
            {
                c.CardPrefab = CardView(prefabs, "Card").gameObject;
                c.HudSeparator = Add<HudSeparatorController>(Child(cards, "HudSeparator"));
                c.Timer = Add<UITimer>(timer);
            });

            Add<EndTurnTimer>(Root("EndTurn"));
            Add<RoundTimer>(Root("RoundTimer"));
            Add<Assets.Scripts.Controllers.TimeLineController>(Root("TimeLine"));
            Add<GameHUDController>(Root("GameHUD"));
            Add<UserOnMapEventCreator>(Root("UserOnMap"));
            Add<AbilityTargetSelector>(Root("AbilityTargetSelector"));
            Add<InitRoom>(Root("InitRoom"));
            Activate();
        }
    }
}
