/*
 * Records one-time account actions, such as viewing the profile or the tutorial, against the
 * player's Actions list. Do asks the emitter to perform an action only while no done entry exists
 * for it.
 */
using System.Linq;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;

namespace Assets.Logic.LogicBushido.Data
{
    public class AccountAction
    {
        public Type ActionType;
        public bool IsDone;
        public enum Type
        {
            ViewProfile = 1,
            ViewPassTutorial = 2 
        }

        public static void Do(Type actionType)
        {
            // Once a done entry exists, further calls send nothing.
            if (!PlayerIsDoneAction(actionType))
                GameState.Instance.Emiter.DoAccountAction(actionType);
        }

        public static bool PlayerIsDoneAction(Type actionType)
        {
            return Game.I.Me.Actions.Any(x => x.ActionType == actionType && x.IsDone);
        }

        /// <summary>
        /// Unlike PlayerIsDoneAction, this is true even for entries whose IsDone is false.
        /// </summary>
        public static bool Exists(Type actionType)
        {
            return Game.I.Me.Actions.Any(x => x.ActionType == actionType);
        }
    }
}
