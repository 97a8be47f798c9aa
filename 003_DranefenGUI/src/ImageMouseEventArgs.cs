/*
 * Pairs a GraphicImage with the MouseEventArgs of a mouse action and exposes both through
 * read-only properties that are set once in the constructor.
 */
using System.Windows.Forms;

namespace Dranefen.GUI {
    /// <summary>
    /// Provides additional properties for MouseEventArgs in MouseWithImage action
    /// </summary>
    public class ImageMouseEventArgs {
        /// <summary>
        /// Both arguments are stored as given, with no null checks.
        /// </summary>
        public ImageMouseEventArgs(GraphicImage image, MouseEventArgs mouseEventArgs) {
            this.image = image;
            this.mouseEventArgs = mouseEventArgs;
        }

        private GraphicImage image;
        public GraphicImage Image {
            get { return image; }
        }

        private MouseEventArgs mouseEventArgs;
        public MouseEventArgs MouseEventArgs {
            get { return mouseEventArgs; }
        }
    }
}
