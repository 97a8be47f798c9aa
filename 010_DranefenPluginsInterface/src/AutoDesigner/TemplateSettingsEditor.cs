namespace Dranefen.PluginsInterface.AutoDesigner
{
    /// <summary>
    /// Base for template settings editors; LoadSettings does nothing here, so subclasses override
    /// it to read their parameters.
    /// </summary>
    public class TemplateSettingsEditor : PluginSettingsEditor
    {
        #region Methods

        /// <summary>
        /// Loads the settings.
        /// </summary>
        /// <param name="settings">The plugin settings.</param>
        public virtual void LoadSettings(PluginParameters settings)
        {
        }

        #endregion
    }
}
