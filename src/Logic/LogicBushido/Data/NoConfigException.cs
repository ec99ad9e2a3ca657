/*
 * Exception for missing game configuration. The parameterless constructor's message says
 * Game.I.Config is null, and the others pass a message and an inner exception to Exception.
 */
using System;
using System.Runtime.Serialization;
using Assets.Logic.LogicBushido.Core;

namespace Assets.Logic.LogicBushido.Data
{
    [Serializable]
    class NoConfigException : Exception
    {
        public NoConfigException()
            : base("Game.I.Config == null"){}
        public NoConfigException(string message) : base(message) { }
        public NoConfigException(string message, Exception inner) : base(message, inner) { }
        protected NoConfigException(
          SerializationInfo info,
          StreamingContext context) { }
    }
}
