/*
 * A socket connection that, on Start, replaces the shared GameState services with the validator's
 * action factory, sender and view updater and an EmptyLogger. It then subscribes both the
 * validator and the general socket event handlers.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Validator;
using Assets.Scripts.Controllers;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.ValidatorConnections
{
    public class ValidatorConnection : SocketConnection
    {
        public const int CODE_OK = 1001;

        private void Start()
        {
            GameState.Instance.ActionFactory = new ValidatorActionFactory();
            GameState.Instance.ActionSender = new ValidatorActionSender();
            GameState.Instance.ViewUpdater = new ValidatorViewUpdater();
            GameState.Instance.Logger = new EmptyLogger();
            ValidatorEventHandler.Subscribe();
            EventHandler.Subscribe();
        }
    }
}
