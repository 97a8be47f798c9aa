/*
 * Describes a program to launch with arguments and is serializable, so it can appear in update
 * XML. Execute starts the program and, when Wait is set, blocks for up to Timeout milliseconds.
 */
using System;
using System.Diagnostics;

namespace Dranefen.Update
{
    [Serializable()]
    public sealed class ExternalCommand
    {
        public string Title;
        public string Filename;
        public string Arguments;
        public bool Wait;
        /// <summary>
        /// Milliseconds; the parameterless constructor keeps this default of 30000, which is 30
        /// seconds.
        /// </summary>
        public int Timeout = 30000;

        public ExternalCommand()
        {
        }

        public ExternalCommand(string title, string filename, string arguments, bool wait, int timeout)
        {
            Title = title;
            Filename = filename;
            Arguments = arguments;
            Wait = wait;
            Timeout = timeout;
        }

        public void Execute()
        {
            Process process = Process.Start(new ProcessStartInfo(Filename, Arguments));
            if (Wait)
            {
                // Process.Start can return null when it starts no new process, so the wait is
                // skipped in that case.
                if (process != null)
                    process.WaitForExit(Timeout);
            }
        }

    }
}
