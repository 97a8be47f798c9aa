namespace Dranefen.Global
{
    /// <summary>
    /// Whether the program goes on after an error: No, or end it after releasing what it holds.
    /// </summary>
    public enum ExitExecution
    {
        No,
        WithCleanup
    }
}
