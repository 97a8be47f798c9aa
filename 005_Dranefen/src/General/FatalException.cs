using System;

namespace Dranefen.General
{
    /// <summary>
    /// Ends an operation on the user's decision (e.g. Abort after a failed step); the handler that
    /// catches it reports nothing more.
    /// </summary>
    public class FatalException : Exception
    {
        public FatalException()
        {
        }
    }
}
