/*
 * Declares the callbacks a holder gets when GraphicImage items are added, removed or cleared, and
 * the current GraphicImagesList selection and border bitmaps it exposes.
 */
namespace Dranefen.GUI
{
    using System.Drawing;

    /// <summary>
    /// A container to hold a GraphicsImagesList.
    /// </summary>
    public interface IGraphicImagesListHolder
    {
        void OnAdd(GraphicImage image, bool reposition);
        void OnRemove(GraphicImage image, bool reposition);
        void OnClear();

        GraphicImagesList CurrentSelection { get; }
        Bitmap BorderMaskImage { get; }
        Bitmap BorderImage { get; }
        Bitmap SelectedBorderImage { get; }
        Bitmap HoverBorderImage { get; }
    }
}
