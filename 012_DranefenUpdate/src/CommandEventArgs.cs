/*
 * Event data that names an external command and the CommandType it was raised for; both values are
 * set once in the constructor and are read-only.
 */
using System;

namespace Dranefen.Update
{
    public class CommandEventArgs : EventArgs
    {
        private CommandType type;
        private ExternalCommand command;

        public CommandEventArgs(CommandType type, ExternalCommand command)
        {
            this.command = command;
            this.type = type;
        }

        public ExternalCommand Command
        {
            get { return command; }
        }

        public CommandType Type
        {
            get { return type; }
        }
    }
}
