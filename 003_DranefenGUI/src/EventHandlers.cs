/*
 * Event argument types that carry a GraphicImage to handlers: a context variant that hands the
 * mouse location to its base, a drag-and-drop variant pairing the image with a drop point, and a
 * plain image-only variant.
 */
using System;
using System.Drawing;

namespace Dranefen.GUI {
    public class ImageContextEventArgs : ContextEventArgs {
        private GraphicImage image;

        public ImageContextEventArgs(GraphicImage image, Point mouseLocation) : base(mouseLocation) {
            this.image = image;
        }

        public GraphicImage Image {
            get { return image; }
        }
    }

    public class ImageDropEventArgs : EventArgs {
        /// <summary>
        /// Public fields, so unlike the read-only Image properties, handlers can reassign these
        /// values.
        /// </summary>
        public GraphicImage DraggedImage;
        public Point DropLocation;

        public ImageDropEventArgs(GraphicImage draggedImage, Point dropLocation) {
            this.DraggedImage = draggedImage;
            this.DropLocation = dropLocation;
        }
    }

    public class ImageEventArgs : EventArgs {
        private GraphicImage image;

        public ImageEventArgs(GraphicImage image) {
            this.image = image;
        }

        public GraphicImage Image {
            get { return image; }
        }
    }
}
