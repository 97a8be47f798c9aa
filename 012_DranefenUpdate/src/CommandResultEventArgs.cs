/*
 * Reports how running an external command turned out: a null exception means it succeeded.
 * Handlers can set HandlingMode to tell the code that raised the event what to do next.
 */
using System;

namespace Dranefen.Update
{
    public sealed class CommandResultEventArgs : CommandEventArgs
    {
        /// <summary>
        /// The constructor never sets this, so it keeps the enum's default value until a handler
        /// assigns one.
        /// </summary>
        private UpdateErrorHandlingMode mode;
        private Exception exception;

        public CommandResultEventArgs(CommandType type, ExternalCommand command, Exception exception)
            : base(type, command)
        {
            this.exception = exception;
        }

        public UpdateErrorHandlingMode HandlingMode
        {
            get { return mode; }
            set { mode = value; }
        }

        public bool CompletedSuccessfully
        {
            get { return exception == null; }
        }

        public Exception Exception
        {
            get { return exception; }
        }
    }
}
