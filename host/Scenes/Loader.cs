using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Controllers.UI.Loader;
using Assets.Scripts.Core;
using Assets.Scripts.Purchase;
using Assets.Scripts.Tools;
using Assets.SocketIO.Scripts.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The game client's first scene: GameLoader (with the Purchaser), LoaderController,
    /// SocketConnection with the MetaSocket, SocketCloud and SiteSocket sockets (urls from
    /// GAME_SERVER_PORT), SocketActionSender and the singletons the start reaches (BackgroundController,
    /// WindowManager, the message window WindowController; CameraUI and PrintScreen, which the blur
    /// reaches when the loader shows for a search or the battle's card exchange opens, with the
    /// overlays PrintScreen hides for its snapshot: CursorCanvasInstance, the loader's
    /// LoaderCanvasInstance, ToolTipController), all kept across the switch to the Menu scene through
    /// GameLoader.DontDestroyedGameObjects. The loader sits on its own LoaderRoot, so hiding the loader
    /// stops its Update.
    /// </summary>
    public class Loader : HostScene
    {
        public override string Name => "Loader";

        public override void Build()
        {
            var loaderGo = Root("GameLoader");
            var loaderControllerGo = Root("Loader");
            var connectionGo = Root("SocketConnection");
            var metaSocket = Socket(connectionGo, "MetaSocket", "meta");
            var cloudSocket = Socket(connectionGo, "SocketCloud", "cloud");
            var siteSocket = Socket(connectionGo, "SiteSocket", "site");
            Add<SocketConnection>(connectionGo, c =>
            {
                c.MetaSocket = metaSocket;
                c.SocketCloud = cloudSocket;
                c.SiteSocket = siteSocket;
            });
            Add<SocketActionSender>(Root("SocketActionSender"));
            Add<LoaderController>(loaderControllerGo, c => c.LoaderRoot = loaderControllerGo);
            Add<LoaderCanvasInstance>(loaderControllerGo);
            Add<BackgroundController>(Root("Background"));
            Add<WindowManager>(Root("WindowManager"));
            MessageWindow(Root("WindowController"));
            Add<CursorCanvasInstance>(Root("CursorCanvas"));
            Add<ToolTipController>(Root("ToolTip"));
            // The loader's blur (BlurController) over the CameraUI camera, snapshot by PrintScreen.
            Root("CameraUI").AddComponent<Camera>();
            var printScreen = Root("PrintScreen");
            Add<PrintScreen>(printScreen, c => c.Image = Child(Child(printScreen, "Blur"), "Image").AddComponent<Image>());

            var purchaser = Add<Purchaser>(loaderGo);
            Add<GameLoader>(loaderGo, c =>
            {
                c.Purchaser = purchaser;
                c.DontDestroyedGameObjects = new List<GameObject>(Roots);
            });
            Activate();
        }

        /// <summary>The message window: its window (title, message, close button) under a hidden parent, and the click blocker.</summary>
        private static void MessageWindow(GameObject go)
        {
            var window = Child(Hidden(go, "WindowParent"), "Window");
            Child(window, "CloseButton").AddComponent<Button>();
            Child(window, "TitleText").AddComponent<Text>();
            Child(window, "MessageText").AddComponent<Text>();
            var blocker = Child(go, "Blocker");
            blocker.AddComponent<Image>();
            Add<WindowController>(go, c =>
            {
                c.Window = window;
                c.WindowClickBlocker = blocker.AddComponent<Button>();
            });
        }

        private static SocketIOComponent Socket(GameObject parent, string name, string role)
        {
            return Add<SocketIOComponent>(Child(parent, name), s => s.url = Settings.SocketUrl(role));
        }
    }
}
