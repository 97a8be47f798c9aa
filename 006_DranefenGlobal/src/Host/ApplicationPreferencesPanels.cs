namespace Dranefen.Global
{
    /// <summary>
    /// The pages of the preferences a host can open; General is the GlobalConfigurationPanel.
    /// </summary>
    public enum ApplicationPreferencesPanels
    {
        General
    }
}
