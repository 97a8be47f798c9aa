/*
 * ZoomControlBox drives any subclass through these members: it reads the bounds and step size,
 * writes Zoom, listens to ZoomChanged and calls Fit.
 */
namespace Dranefen.GUI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// A control whose content can be zoomed.
    /// </summary>
    public abstract class ZoomableControl : UserControl
    {
        public abstract event EventHandler ZoomChanged;

        public abstract float MaximumZoom { get; set; }

        public abstract float MinimumZoom { get; set; }

        public abstract float Zoom { get; set; }

        public abstract float ZoomSteps { get; set; }

        public abstract void Fit(AdvancedPictureBox.FitTypes fitType);
    }
}
