using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The battle scene, as far as a PvP room's start reaches it (ActionInitRoom loads it): the map
    /// view (MapViewHelper, MapViewController) and AnimationViewController that InitRoom uses (woken
    /// first: InitRoom reads their I, which they set in Start), built as in the ReplayDebug scene; the
    /// setup animation's PauseUIHelper and VersusController; the emotion bar (EmotionsController with
    /// its emotion button and target marker templates); the CardController of the card exchange (its
    /// card prefab a template with the CardViewController and the child names the code looks up, its
    /// timer counting on a Text); the turn's EndTurnTimer, RoundTimer and TimeLineController; the
    /// GameHUDController (surrender); the map's click handlers UserOnMapEventCreator and
    /// AbilityTargetSelector and the HexCursorController (an emotion's target click); then InitRoom.
    /// </summary>
    public class Game : HostScene
    {
        public override string Name => "Game";

        public override void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var map = Root("MapViewHelper");
            AnimationView(Root("AnimationView"), prefabs);
            MapView(map, Root("MapView"), prefabs);
            Add<PauseUIHelper>(Root("PauseUI"));
            Add<EmotionsController>(Root("Emotions"), c =>
            {
                c.EmotionPrefab = Child(prefabs, "Emotion");
                Add<OneEmotionController>(c.EmotionPrefab);
                c.TargetHexPrefab = HexInfo(prefabs, "TargetHex");
            });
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
            TimeLine(Root("TimeLine"), prefabs);
            Add<GameHUDController>(Root("GameHUD"));
            Add<UserOnMapEventCreator>(Root("UserOnMap"));
            Add<AbilityTargetSelector>(Root("AbilityTargetSelector"));
            Add<HexCursorController>(Root("HexCursor"));
            Add<InitRoom>(Root("InitRoom"));
            Activate();
        }
    }
}
