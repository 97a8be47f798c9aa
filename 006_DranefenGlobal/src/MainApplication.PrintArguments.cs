using System.Collections.Generic;
using System.Drawing;

namespace Dranefen.Global
{
    public static partial class MainApplication
    {
        private sealed partial class ThumbnailsPrintArguments
        {
            public ThumbnailsPrintArguments(Dictionary<object, Image> thumbnails, Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler handler)
            {
                SetThumbnails(thumbnails);
                SetHandler(handler);
            }
        }

        private sealed partial class KeysPrintArguments
        {
            public KeysPrintArguments(List<object> keys, Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler handler)
            {
                SetKeys(keys);
                SetHandler(handler);
            }
        }
    }
}
