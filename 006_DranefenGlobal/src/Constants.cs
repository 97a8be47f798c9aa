namespace Dranefen.Global
{
    /// <summary>
    /// The command-line switches that MainApplication.HandleCmdLineArgument reads, and setting
    /// defaults. They are one set with the switches of the editor's launcher (AppConstants) and
    /// with the command lines the shell extension's context menu builds: a verb switch, then
    /// <see cref="sendSingleFile"/> and one image path, or <see cref="sendList"/> and the path of a
    /// temporary list file written by Files.SaveListToTemp. For example
    /// <c>--print --list "C:\Temp\list.tmp"</c> or <c>--merge --force-format tiff --list "..."</c>.
    /// </summary>
    public static class Constants
    {
        /// <summary>Mails the named image or list.</summary>
        public const string flagSendToMail = "--sendmail";

        /// <summary>Prints the named image or list.</summary>
        public const string flagPrintWithPrint = "--print";

        /// <summary>Merges the listed images into one multi-page image.</summary>
        public const string flagMerge = "--merge";

        /// <summary>Backs up the named image or list.</summary>
        public const string flagBackup = "--backup";

        /// <summary>The next argument is one image path.</summary>
        public const string sendSingleFile = "--file";

        /// <summary>The next argument is a temporary list file.</summary>
        public const string sendList = "--list";

        /// <summary>The mail handler's name for <see cref="sendSingleFile"/>.</summary>
        public const string flagSendSingleImage = sendSingleFile;

        /// <summary>The mail and merge handlers' name for <see cref="sendList"/>.</summary>
        public const string flagSendList = sendList;

        /// <summary>The next argument names the output format of a merge.</summary>
        public const string forceTiff = "--force-format";

        /// <summary>The format name that selects TIFF after <see cref="forceTiff"/>.</summary>
        public const string formatTiff = "tiff";

        /// <summary>Days between two automatic update checks unless the user changes it.</summary>
        public const int DefaultDaysToWaitTillNextUpdateCheck = 7;
    }
}
