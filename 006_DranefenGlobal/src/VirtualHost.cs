/*
 * Implements IApplicationHost with no panels. Panel switching, extra-detail updates and preference
 * launches do nothing, and ActivePanel is always null. IsLicensed and CanUseProgram always return
 * true, so callers that check them through this host always go ahead.
 */
using System; 
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;
using Dranefen.General;
using Dranefen.General.Windows;
using Dranefen.GUI;

namespace Dranefen.Global
{
    public class VirtualHost : IApplicationHost
    {
        #region IApplicationHost Members

        public void SwitchPanel(ApplicationPanels panel)
        {
            // Empty implementation
        }

        public BaseApplicationPanel ActivePanel
        {
            get { return null; }
        }

        private EventHandler<ApplicationPanelEventArgs> mo_ActivePanelChanged;

        public event EventHandler<ApplicationPanelEventArgs> ActivePanelChanged
        {
            add { mo_ActivePanelChanged += value; }
            remove { mo_ActivePanelChanged -= value; }
        }

        private void On_ActivePanelChanged(object sender, ApplicationPanelEventArgs e)
        {
            // Raises ActivePanelChanged only when at least one handler is subscribed.
            if (mo_ActivePanelChanged != null)
                mo_ActivePanelChanged(sender, e);
        }

        public void UpdateExtraDetails(string caption, string content)
        {
            // Empty implementation
        }

        public void UpdateExtraDetails(string imagePath)
        {
            // Empty implementation
        }

        public void LaunchPreferencesPanel(ApplicationPreferencesPanels panel)
        {
            // Empty implementation
        }

        public bool IsLicensed
        {
            // Hard-coded rather than derived from any license state.
            get { return true; }
        }

        public bool CanUseProgram
        {
            get { return true; }
        }

        #endregion
    }
}
