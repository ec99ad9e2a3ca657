using System;
using Assets.Admin;
using Assets.Scripts.Controllers;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The editor scene: the MapEditorSocket (role "admin") with StaticDataReciever on
    /// it, which connects; Admin with its camera; the AdminTopMenu (inactive until the static data is
    /// in) switching the map, map-object and unit editor tabs; the unit ability, ability text and
    /// unit localisation windows. The prefabs the editors instantiate are templates under an inactive
    /// "Prefabs" object, laid out with the child names the code looks up.
    /// </summary>
    public class AdminScene : HostScene
    {
        public override string Name => "Admin";

        private static readonly string[] PassCodes = { "-1", "-2", "-3" };

        public override void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var socketGo = Root("MapEditorSocket");
            var socket = Add<SocketIOComponent>(socketGo, s => s.url = Settings.SocketUrl("admin"));
            AddByName(socketGo, "Assets.Admin.StaticDataReciever");

            var adminGo = Root("Admin");
            var uiCam = Child(adminGo, "UiCam").AddComponent<Camera>();
            // One world unit per screen pixel, as the editor's canvas is laid out.
            uiCam.orthographicSize = Screen.height / 2f;
            var topMenuGo = Hidden(adminGo, "AdminTopMenu");

            var editorsGo = Root("Editors");
            var mapTab = Hidden(editorsGo, "MapEditorTab");
            var objectsTab = Hidden(editorsGo, "MapObjectsEditorTab");
            var unitTab = Hidden(editorsGo, "UnitEditorTab");
            var mapWorkLayer = Hidden(editorsGo, "MapWorkLayer");
            mapWorkLayer.AddComponent<MapLayerHelper>();
            var objectsWorkLayer = Hidden(editorsGo, "ObjectsWorkLayer");
            var abilityWindow = Hidden(editorsGo, "UnitAbilityEditor");
            var abilityTextWindow = Hidden(editorsGo, "AbilityEditor");
            var localizationWindow = Hidden(editorsGo, "UnitLocalization");

            Add<AdminTopMenuController>(topMenuGo, c =>
            {
                c.MapEditorTab = mapTab;
                c.MapObjectsEditorTab = objectsTab;
                c.UnitEditorTab = unitTab;
            });

            var objectButton = ObjectButtonTemplate(prefabs);
            var mapEditor = Add<MapEditorController>(mapTab, c =>
            {
                c.WorkLayer = mapWorkLayer;
                c.ObjectButtonPrefab = objectButton;
                c.MapObjectPrefab = MapObjectTemplate(prefabs, "MapObject");
                var map = Child(mapTab, "Map");
                c.MapBacks = Renderers(map, "Back", 12);
                c.MapBackImages = Renderers(map, "BackImage", 6);
                c.MapBorderImages = Renderers(map, "Border", 24);
            });
            // The passability tools: OnPassClick reads the pressed button's name as the code.
            var passButtons = Child(mapTab, "PassButtons");
            foreach (var code in PassCodes)
                Child(passButtons, code).AddComponent<Button>().onClick.AddListener(mapEditor.OnPassClick);

            var preview = Child(objectsTab, "MapObjectPreview");
            var objectEditor = Add<MapObjectEditor>(objectsTab, c =>
            {
                c.WorkLayer = objectsWorkLayer;
                c.UiCam = uiCam;
                c.ObjectButtonPrefab = objectButton;
                c.MapObjectPrefab = preview;
            });
            Add<MapObjectController>(preview);

            var abilityEditor = Add<UnitAbilityEditor>(abilityWindow, c => c.AbilityCardPrefab = AbilityCardTemplate(prefabs));
            var abilityTextEditor = Add<AbilityEditor>(abilityTextWindow, c =>
            {
                c.OneCardPrefab = AbilityTextCardTemplate(prefabs);
                c.Grid = Child(Child(abilityTextWindow, "Content"), "Grid").transform;
            });
            Add<UnitLocalizationChanger>(localizationWindow, c => c.LangPrefab = LanguageRowTemplate(prefabs));
            foreach (var name in new[] { "Grid", "UnitCodeText", "BackButton", "SaveButton" })
            {
                var go = Child(localizationWindow, name);
                if (name.EndsWith("Button")) go.AddComponent<Button>();
                else if (name == "UnitCodeText") go.AddComponent<Text>();
            }
            var unitEditor = Add<UnitEditor>(unitTab, c =>
            {
                c.unitPrefab = UnitRowTemplate(prefabs);
                c.localizationPrefab = localizationWindow;
                c.abilityWindow = abilityWindow;
            });

            Add<Assets.Admin.Admin>(adminGo, c =>
            {
                c.MapEditorSocket = socket;
                c.UiCam = uiCam;
                c.AdminTopMenu = topMenuGo;
                c.MapEditorController = mapEditor;
                c.MapObjectEditor = objectEditor;
                c.UnitEditorController = unitEditor;
                c.UnitAbilityEditor = abilityEditor;
                c.AbilityEditor = abilityTextEditor;
            });
            Activate();
        }

        private static T Ui<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>A map object's list entry: its name and icon, and the button that picks it.</summary>
        private static GameObject ObjectButtonTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "ObjectButton");
            Add<MapObjectEditorButtonHelper>(go);
            go.AddComponent<Button>();
            return go;
        }

        private static GameObject MapObjectTemplate(GameObject prefabs, string name)
        {
            var go = Child(prefabs, name);
            Add<MapObjectController>(go);
            return go;
        }

        /// <summary>A unit row (and the header): name, save, localisation and ability buttons, five stat rows.</summary>
        private static GameObject UnitRowTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "Unit");
            Ui<InputField>(go, "Name");
            Ui<Image>(go, "SaveButton").gameObject.AddComponent<Button>();
            Ui<Button>(go, "LocalizationButton");
            Ui<Button>(go, "AbilityButton");
            // The stat rows are named after the stat keys; the Skill row shows "Mastery".
            Func<string, GameObject> stat = key =>
            {
                var row = Child(go, key);
                Ui<Button>(row, "PlusButton");
                Ui<Button>(row, "MinusButton");
                Ui<Text>(row, "Value");
                return row;
            };
            Add<OneUnitEditor>(go, c =>
            {
                c.Toughness = stat("Toughness");
                c.Agility = stat("Agility");
                c.Armor = stat("Armor");
                c.Skill = stat("Mastery");
                c.WarPoints = stat("WarPoints");
            });
            return go;
        }

        /// <summary>An ability card: name, description, and the add or delete button (shown by the code).</summary>
        private static GameObject AbilityCardTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "AbilityCard");
            Ui<Text>(go, "Name");
            Ui<Text>(go, "Description");
            Ui<Button>(go, "AddButton").gameObject.SetActive(false);
            Ui<Button>(go, "DeleteButton").gameObject.SetActive(false);
            return go;
        }

        private static GameObject AbilityTextCardTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "AbilityTextCard");
            AddByName(go, "Assets.Admin.AbilityOneEditor");
            return go;
        }

        /// <summary>A language row: its name, and the name and description fields one level down.</summary>
        private static GameObject LanguageRowTemplate(GameObject prefabs)
        {
            var go = Child(prefabs, "Language");
            Ui<Text>(go, "Lang");
            var fields = Child(go, "Fields");
            Ui<InputField>(fields, "NameText");
            Ui<InputField>(fields, "DescriptionText");
            return go;
        }
    }
}
