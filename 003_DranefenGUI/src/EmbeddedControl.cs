/*
 * Pairs a control with whether it stays visible and how it docks; the constructor always
 * overwrites the Fill default of Dock.
 */
using System.Windows.Forms;

namespace Dranefen.GUI
{
    public sealed class EmbeddedControl
    {
        public Control Instance;
        public bool AlwaysVisible;
        public DockStyle Dock = DockStyle.Fill;

        public EmbeddedControl( Control instance, bool alwaysVisible, DockStyle dockStyle )
        {
            this.Dock = dockStyle;
            this.Instance = instance;
            this.AlwaysVisible = alwaysVisible;
        }
    }
}
