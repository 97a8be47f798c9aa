namespace Dranefen.Global.Mail
{
    /// <summary>
    /// The size pictures are sent in. Undefined (nothing chosen yet) and Ask show the resize
    /// dialog; Original sends the files as they are; the other sizes are those of
    /// ResizeImagesDialog.GetImageSize.
    /// </summary>
    public enum CustomSizes
    {
        Undefined,
        Ask,
        Original,
        Small,
        Medium,
        Large
    }
}
