using System;

namespace Dranefen.Global
{
    /// <summary>
    /// Stands for an error that was reported without an exception object, so that the error
    /// dialog and the error report always have an exception to show.
    /// </summary>
    public class ErrorMessageException : Exception
    {
        public ErrorMessageException()
            : base("An unknown error occurred.")
        {
        }
    }
}
