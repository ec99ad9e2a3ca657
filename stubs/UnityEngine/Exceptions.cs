// Stand-in for Unity's UnityEngine.UnityException and MissingReferenceException (thrown by the stand-in where Unity throws them).
using System;

namespace UnityEngine
{
    public partial class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public partial class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
