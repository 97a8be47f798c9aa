using System;

namespace Dranefen.Global
{
    /// <summary>
    /// The window that hosts the application panels: it switches between them, shows extra
    /// details of the active one, opens the preferences and reports the licence state.
    /// </summary>
    public interface IApplicationHost
    {
        void SwitchPanel(ApplicationPanels panel);

        BaseApplicationPanel ActivePanel { get; }

        event EventHandler<ApplicationPanelEventArgs> ActivePanelChanged;

        void UpdateExtraDetails(string caption, string content);

        void UpdateExtraDetails(string imagePath);

        void LaunchPreferencesPanel(ApplicationPreferencesPanels panel);

        bool IsLicensed { get; }

        bool CanUseProgram { get; }
    }
}
