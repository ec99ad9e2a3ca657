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
    /// GameHUDController (surrender); the refused picks' notice (FastNotificationController); the map's
    /// click handlers UserOnMapEventCreator and AbilityTargetSelector and the HexCursorController (an
    /// emotion's target click); what a campaign mission's script and the turn queue reach
    /// (BattleWindows); then InitRoom.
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
            Add<FastNotificationController>(Root("FastNotification"));
            Add<UserOnMapEventCreator>(Root("UserOnMap"));
            Add<AbilityTargetSelector>(Root("AbilityTargetSelector"));
            Add<HexCursorController>(Root("HexCursor"));
            BattleWindows(prefabs);
            Add<InitRoom>(Root("InitRoom"));
            Activate();
        }

        /// <summary>
        /// What a battle's script and its info clicks reach: the unit's info panel (CharInfoController,
        /// a right click on a unit or the turn queue, or a mission's script) with its background and
        /// close button, its stat rows ("AgilityScrollTop", ... with a "Text"), the unit's
        /// "UnitRenderer", the stat icon, card, card view, ability and effect templates with the child
        /// names it looks up, and the mission's tutorial window template (Temp: TutorialWindowController);
        /// GameUIHelper with its black screen; the new round banner (NewRoundController).
        /// </summary>
        private void BattleWindows(GameObject prefabs)
        {
            var info = Root("CharInfo");
            foreach (var row in new[] { "AgilityScrollTop", "LifeScrollTop", "DurScrollTop" }) Child(Child(info, row), "Text").AddComponent<Text>();
            Child(info, "CloseButton").AddComponent<Button>();
            Add<ImageMaskColorChanger>(Child(info, "UnitRenderer"));
            Add<CharInfoController>(info, c =>
            {
                c.CharInfoBackground = Hidden(info, "Background");
                c.LifeGO = With<Image>(Child(prefabs, "LifeIcon"));
                c.DurGO = With<Image>(Child(prefabs, "ArmorIcon"));
                c.AgilityGO = With<Image>(Child(prefabs, "AgilityIcon"));
                c.CardPrefab = Child(prefabs, "CardInfo");
                foreach (var part in new[] { "LockedContent", "NormalContent", "CardViewRoot" }) Child(c.CardPrefab, part);
                foreach (var text in new[] { "Name", "MainDescription", "LockedDescription" }) Child(c.CardPrefab, text).AddComponent<Text>();
                c.CardViewPrefab = CardView(prefabs, "CardInfoView").gameObject;
                c.AbilityPrefab = Child(prefabs, "AbilityInfo");
                foreach (var part in new[] { "LockedState", "NormalState" }) Child(c.AbilityPrefab, part);
                foreach (var text in new[] { "Name", "Description", "LockedDescription" }) Child(c.AbilityPrefab, text).AddComponent<Text>();
                c.BuffDebufPrefab = Child(prefabs, "EffectInfo");
                Child(c.BuffDebufPrefab, "Icon").AddComponent<Image>();
                foreach (var text in new[] { "Name", "Description" }) Child(c.BuffDebufPrefab, text).AddComponent<Text>();
                c.KamonPrefab = Child(prefabs, "Kamon");
                Add<KamonController>(c.KamonPrefab);
                c.Temp = Child(prefabs, "TutorialWindow");
                Add<TutorialWindowController>(c.Temp);
            });
            Add<GameUIHelper>(Root("GameUI"), c => c.BlackScreen = Child(c.gameObject, "BlackScreen").AddComponent<Image>());
            Add<NewRoundController>(Root("NewRound"));
        }
    }
}
