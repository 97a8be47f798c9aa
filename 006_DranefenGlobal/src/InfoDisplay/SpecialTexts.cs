namespace Dranefen.Global.InfoDisplay
{
    /// <summary>
    /// Titles of the windows the program opens for commands given on its command line.
    /// </summary>
    public static class SpecialTexts
    {
        /// <summary>Caption of the batch (quick command) messages.</summary>
        public const string ControlTitle_BatchMode = "Batch processing";
    }
}
