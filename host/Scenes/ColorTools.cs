using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The paint tool's scene: ColorTools with its socket (role "colortools", connecting by
    /// itself: the tool never calls Connect), the head, body and hand colour fields with their input
    /// controllers, the unit list, the paint list, the unit preview (a SpriteRenderer with the
    /// SpriteMaskedRenderer) and the save, edit and select panels (they hide themselves on waking).
    /// The cards the lists instantiate are templates under an inactive "Prefabs" object.
    /// </summary>
    public class ColorToolsScene : HostScene
    {
        public override string Name => "ColorTools";

        public override void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var toolsGo = Root("ColorTools");
            var socket = Add<SocketIOComponent>(Child(toolsGo, "Socket"), s =>
            {
                s.url = Settings.SocketUrl("colortools");
                s.autoConnect = true;
            });
            var head = ColorField(toolsGo, "HeadColor", global::ColorTools.ColorTarget.Head);
            var body = ColorField(toolsGo, "BodyColor", global::ColorTools.ColorTarget.Body);
            var hand = ColorField(toolsGo, "HandColor", global::ColorTools.ColorTarget.Hand);
            Add<global::ColorTools>(toolsGo, c =>
            {
                c.Socket = socket;
                c.HeadInputField = head;
                c.BodyInputField = body;
                c.HandInputField = hand;
            });

            var unitCard = Child(prefabs, "UnitCard");
            Add<ColorToolsUnitCard>(unitCard);
            Add<ColorToolsUnitList>(Root("UnitList"), c => c.UnitCardPrefab = unitCard);

            var paintCard = Child(prefabs, "PaintCard");
            Add<ColorToolsColorCard>(paintCard);
            Add<ColorToolsPaintList>(Root("PaintList"), c => c.PaintCardPrefab = paintCard);

            var viewGo = Root("UnitView");
            var unitGo = Child(viewGo, "Unit");
            var sprite = unitGo.AddComponent<SpriteRenderer>();
            var mask = Add<SpriteMaskedRenderer>(unitGo);
            Add<ColorToolsUnitView>(viewGo, c =>
            {
                c.UnitSprite = sprite;
                c.MaskColorRender = mask;
            });

            Add<ColorToolsSavePanel>(Root("SavePanel"));
            Add<ColorToolsEditPanel>(Root("EditPanel"));
            Add<ColorToolsSelectColorPanel>(Root("SelectColorPanel"));
            Activate();
        }

        private static InputField ColorField(GameObject parent, string name, global::ColorTools.ColorTarget target)
        {
            var go = Child(parent, name);
            var field = go.AddComponent<InputField>();
            Add<ColorToolsInputController>(go, c =>
            {
                c.InputTarget = target;
                c.ColorField = field;
            });
            return field;
        }
    }
}
