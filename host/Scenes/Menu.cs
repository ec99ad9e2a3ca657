using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Lobby;
using UnityEngine;

namespace Host.Scenes
{
    /// <summary>
    /// The Menu scene, as far as logging in reaches it: MenuController, whose UI roots start
    /// inactive until ShowAllControlls (put controllers that need the data under them), and
    /// LobbyController, whose cards list InitMainControlls opens; MainMenuController (its play
    /// button) under UIRoot; the lobby screens the lobby's requests reach under LobbyRoot.
    /// </summary>
    public class Menu : HostScene
    {
        public override string Name => "Menu";

        public override void Build()
        {
            var camera = Root("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var menu = Root("Menu");
            var menuController = Add<MenuController>(menu, c =>
            {
                c.UIRoot = Hidden(menu, "UIRoot");
                c.ControlCanvas = Hidden(menu, "ControlCanvas");
                c.DecorAndCOntrollsRoot = Hidden(menu, "Decor&ControlCanvas");
                c.LobbyRoot = Hidden(menu, "Lobby");
            });
            Add<LobbyController>(Root("LobbyController"));
            var mainMenu = Child(menuController.UIRoot, "MainMenu");
            Add<MainMenuController>(mainMenu, c => c.Camera = Child(mainMenu, "Camera").AddComponent<Camera>().transform);
            // The lobby's screens that the server's replies reach (job C2), under LobbyRoot: the
            // warband selector, the shop with its pack-opening animators, the chests.
            var lobby = menuController.LobbyRoot;
            Add(Child(lobby, "WarbandSelector"), "Assets.Scripts.Controllers.UI.Lobby.WarbandController");
            Add<ShoopController>(Child(lobby, "Shop"));
            Add<Animator>(Child(lobby, "BoosterAnimation"));
            Add<Animator>(Child(lobby, "OrdersAnimation"));
            Add<ChestsController>(Child(lobby, "Chests"));
            Activate();
        }

        /// <summary>Adds a project component that is internal to its assembly, by its full name.</summary>
        private static void Add(GameObject go, string typeName)
        {
            Placeholders.Fill(go.AddComponent(typeof(MenuController).Assembly.GetType(typeName, true)));
        }

        private static GameObject Hidden(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.SetActive(false);
            return go;
        }
    }
}
