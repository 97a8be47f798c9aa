using System.Windows.Forms;

namespace Dranefen.Global
{
    /// <summary>
    /// Base of the panels an <see cref="IApplicationHost"/> shows. It keeps the host it was made
    /// for; SavePanelState is called to keep the panel's settings and is extended by panels that
    /// have some.
    /// </summary>
    public class BaseApplicationPanel : UserControl
    {
        private readonly IApplicationHost host;

        /// <summary>For the designer; the panel gets a host that does nothing.</summary>
        protected BaseApplicationPanel()
            : this(new VirtualHost())
        {
        }

        public BaseApplicationPanel(IApplicationHost host)
        {
            this.host = host;
        }

        public IApplicationHost Host
        {
            get { return this.host; }
        }

        public virtual void SavePanelState()
        {
        }
    }
}
