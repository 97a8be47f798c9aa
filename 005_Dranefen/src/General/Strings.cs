namespace Dranefen.General
{
    /// <summary>
    /// Names of settings shared by several configurations.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// The parameter that holds the saved state of a settings dialog.
        /// </summary>
        public const string DIALOG_STATE = "DialogState";
    }
}
