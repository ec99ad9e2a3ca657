using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using Assets.Scripts.Common;
using Assets.Scripts.Tools;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Builders of the parts that several scenes hold.</summary>
    public abstract partial class HostScene
    {
        /// <summary>Adds a project component that is internal to its assembly, by its full name; setup sets the scene's own references, then the rest is filled.</summary>
        protected static Component AddByName(GameObject go, string typeName, Action<Component> setup = null)
        {
            var component = go.AddComponent(typeof(UnitView).Assembly.GetType(typeName, true));
            setup?.Invoke(component);
            Placeholders.Fill(component);
            return component;
        }

        /// <summary>The object, with a component of type T added (one a script looks up on it).</summary>
        protected static GameObject With<T>(GameObject go) where T : Component
        {
            go.AddComponent<T>();
            return go;
        }

        /// <summary>count sprite renderers on children named name1, name2, ...</summary>
        protected static SpriteRenderer[] Renderers(GameObject parent, string name, int count)
        {
            var renderers = new SpriteRenderer[count];
            for (int i = 0; i < count; i++)
                renderers[i] = Child(parent, name + (i + 1)).AddComponent<SpriteRenderer>();
            return renderers;
        }

        /// <summary>A card view: CardViewController with the child names the code looks up.</summary>
        protected static CardViewController CardView(GameObject parent, string name)
        {
            var go = Child(parent, name);
            foreach (var child in new[] { "Shadow", "CanUse", "CantUse" }) Child(go, child);
            return Add<CardViewController>(go);
        }

        /// <summary>
        /// A unit's icon (UnitDragController): the Image and CanvasGroup a drag reads, its "ColorBase"
        /// tint and the unit's image with its paint mask.
        /// </summary>
        private protected static GameObject UnitIcon(GameObject parent, string name, Action<UnitDragController> setup = null)
        {
            var go = With<CanvasGroup>(With<Image>(Child(parent, name)));
            Child(go, "ColorBase").AddComponent<Image>();
            var image = Child(go, "UnitImage").AddComponent<Image>();
            var drag = Add<UnitDragController>(go, d =>
            {
                d.UnitImage = image;
                d.UnitMask = Add<ImageMaskColorChanger>(image.gameObject, m => m.Target = image);
                setup?.Invoke(d);
            });
            // The slot it sits in is set at run time (HideInInspector): none in the scene.
            drag.Slot = null;
            return go;
        }

        /// <summary>
        /// A unit figure template (AnimationViewController.UnitPrefab), for the battle view of the Game
        /// and ReplayDebug scenes: UnitView on its Animator, the "Meshes" child it draws on, its buff
        /// icons, its emotion bubble (text and back), and a health and an armor bar with a variant per
        /// stat value. Its idle frames are blank
        /// files in data/Resources/Texture/Units.
        /// </summary>
        protected static GameObject UnitTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "Unit");
            go.AddComponent<Animator>();
            go.AddComponent<IdleAfterEachState>();
            var meshes = Child(go, "Meshes");
            meshes.AddComponent<SpriteRenderer>();
            Add<SpriteMaskedRenderer>(meshes);
            Add<UnitBuffViewHelper>(go);
            var emotion = Child(go, "EmotionRoot");
            Child(emotion, "EmotionText").AddComponent<Text>();
            Child(emotion, "Back").AddComponent<Image>();
            Add<UnitView>(go, c =>
            {
                c.HealthBar = Bar(go, "HealthBar", BarEnum.Toughness);
                c.ArmorBar = Bar(go, "ArmorBar", BarEnum.Armor);
                c.EmotionRoot = emotion;
            });
            return go;
        }

        /// <summary>
        /// The battle map's view, for the Game and ReplayDebug scenes: MapViewHelper on map, with its
        /// game camera (named "Camera", as the blur finds it) and its six background and 24 border
        /// renderers; MapViewController on view, with its templates under prefabs (map object, map
        /// token, path step with its renderer), the path arrows, the shot labels (a "Label" child with
        /// its Text), the hex info marker and the turn queue's highlight.
        /// </summary>
        protected static MapViewController MapView(GameObject map, GameObject view, GameObject prefabs)
        {
            var camera = Child(map, "Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Add<MapViewHelper>(map, c =>
            {
                c.GameCamera = Add<CameraController>(camera);
                c.MapBackImages = Renderers(map, "BackImage", 6);
                c.MapBorderImages = Renderers(map, "Border", 24);
            });
            return Add<MapViewController>(view, c =>
            {
                c.MapObjectPrefab = Child(prefabs, "MapObject");
                Add<MapObjectController>(c.MapObjectPrefab);
                c.MapTokenPrefab = Child(prefabs, "MapToken");
                Add<MapTokenController>(c.MapTokenPrefab);
                c.PathHexPrefab = Child(prefabs, "PathHex");
                c.PathHexPrefab.AddComponent<SpriteRenderer>();
                c.Arrows = Enumerable.Range(0, 9).Select(i => Sprite.Create(null, default, default)).ToArray();
                c.ArrowsEnd = c.Arrows.Take(3).ToArray();
                c.ShootInfo = Label(view, "ShootInfo");
                c.EnemyShootInfo = Label(view, "EnemyShootInfo");
                c.ShootObjectInfo = HexInfo(view, "ShootObjectInfo");
                // The highlight that a left click on a queued unit (the turn queue's) shows over its hex.
                typeof(MapViewController).GetField("TimeLineHighLightController", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(c, Add<TimeLineHightLightController>(Child(view, "TimeLineHighLight"), h => h.Image = Hidden(h.gameObject, "Image")));
            });
        }

        /// <summary>A hidden label: a "Label" child with its Text.</summary>
        private static GameObject Label(GameObject parent, string name)
        {
            var go = Hidden(parent, name);
            Child(go, "Label").AddComponent<Text>();
            return go;
        }

        /// <summary>A hidden hex marker with its HexInfoController (and the Image it shows).</summary>
        protected static GameObject HexInfo(GameObject parent, string name)
        {
            var go = Hidden(parent, name);
            Add<HexInfoController>(go);
            return go;
        }

        /// <summary>
        /// The battle's AnimationViewController, for the Game and ReplayDebug scenes: its unit figure,
        /// dice droppers (each with its SiblingHelper) and flying number, templates under prefabs.
        /// </summary>
        protected static AnimationViewController AnimationView(GameObject go, GameObject prefabs)
        {
            var dice = DiceTemplate(prefabs);
            return Add<AnimationViewController>(go, c =>
            {
                c.UnitPrefab = UnitTemplate(prefabs);
                c.MyDropper = Dropper(go, "MyDropper", dice);
                c.EnemyDropper = Dropper(go, "EnemyDropper", dice);
                c.AnotherMyDropper = Dropper(go, "AnotherMyDropper", dice);
                c.AnotherEnemyDropper = Dropper(go, "AnotherEnemyDropper", dice);
                c.FlyTextPrefab = Child(prefabs, "FlyText");
                Add<FlyTextController>(c.FlyTextPrefab);
            });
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

        /// <summary>The turn queue (TimeLineController), for the Game and ReplayDebug scenes: its separator and its queue entry template, whose event trigger takes a click of either mouse button (TimeLineUnitInfo.OnClick reads which).</summary>
        protected static Assets.Scripts.Controllers.TimeLineController TimeLine(GameObject go, GameObject prefabs)
        {
            return Add<Assets.Scripts.Controllers.TimeLineController>(go, c =>
            {
                c.SeparatorRoot = Child(go, "Separator").AddComponent<Image>().transform;
                c.UnitPrefab = Child(prefabs, "TimeLineUnit");
                c.UnitPrefab.AddComponent<RectTransform>();
                c.UnitPrefab.AddComponent<CanvasGroup>();
                var click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                UnityEventTools.AddVoidPersistentListener(click.callback, Add<TimeLineUnitInfo>(c.UnitPrefab).OnClick);
                c.UnitPrefab.AddComponent<EventTrigger>().triggers.Add(click);
            });
        }

        /// <summary>The unit figure's animator controller: each state plays through at once and goes back to Idle.</summary>
        private sealed class IdleAfterEachState : MonoBehaviour
        {
            private void LateUpdate() => GetComponent<Animator>().Play("Idle");
        }

        /// <summary>A unit's bar with a variant (RefresherAgregator) for each stat value from 1 to 10.</summary>
        private static HealthBarController Bar(GameObject unit, string name, BarEnum stat)
        {
            var go = Child(unit, name);
            return Add<HealthBarController>(go, c =>
            {
                c.Stat = stat;
                c.Agregators = Enumerable.Range(1, 10).Select(i => Add<RefresherAgregator>(Child(go, i.ToString()))).ToList();
            });
        }
    }
}
