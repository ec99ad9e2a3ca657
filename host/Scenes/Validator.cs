using Assets.Scripts.ValidatorConnections;
using Assets.SocketIO.Scripts.SocketIO;

namespace Host.Scenes
{
    /// <summary>
    /// The battle validator: ValidatorConnection with its MetaSocket (the server stand-in's "validator"
    /// socket, connecting by itself and reconnecting as the plugin does). The client's reconnect loop
    /// of SocketConnection stays off (OfflineMode): the validator has no cloud socket and logs in no player.
    /// </summary>
    public class Validator : HostScene
    {
        public override string Name => "Validator";

        public override void Build()
        {
            var go = Root("ValidatorConnection");
            var meta = Add<SocketIOComponent>(Child(go, "MetaSocket"), s =>
            {
                s.url = Settings.SocketUrl("validator");
                s.autoConnect = true;
            });
            Add<ValidatorConnection>(go, c =>
            {
                c.MetaSocket = meta;
                c.OfflineMode = true;
            });
            Activate();
        }
    }
}
