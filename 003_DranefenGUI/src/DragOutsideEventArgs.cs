/*
 * Event data for dragging images out of the control; handlers may fill DragData and change Effect,
 * which starts as DragDropEffects.All.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
    public class DragOutsideEventArgs : EventArgs
    {
        GraphicImagesList images;

        public object DragData;
        public DragDropEffects Effect = DragDropEffects.All;

        public DragOutsideEventArgs( GraphicImagesList images )
        {
            this.images = images;
        }

        public GraphicImagesList Images
        {
            get { return images; }
        }
    }
}
