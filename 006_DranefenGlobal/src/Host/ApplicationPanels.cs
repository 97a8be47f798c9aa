namespace Dranefen.Global
{
    /// <summary>
    /// The main panels a host switches between; the same four views the help topics name.
    /// </summary>
    public enum ApplicationPanels
    {
        View,
        Edit,
        Create,
        Share
    }
}
