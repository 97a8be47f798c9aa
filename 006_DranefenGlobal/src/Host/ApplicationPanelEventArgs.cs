using System;

namespace Dranefen.Global
{
    /// <summary>
    /// Carries the panel that became active.
    /// </summary>
    public class ApplicationPanelEventArgs : EventArgs
    {
        private readonly BaseApplicationPanel panel;

        public ApplicationPanelEventArgs(BaseApplicationPanel panel)
        {
            this.panel = panel;
        }

        public BaseApplicationPanel Panel
        {
            get { return this.panel; }
        }
    }
}
